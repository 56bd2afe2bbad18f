// Stand-in for the UI Extensions package's UIVerticalScroller (UnityEngine.UI.Extensions), written
// from the game's calls: a list of elements and the selected one, which starts at StartingIndex each
// time the scroller is enabled and which the host's scroll input moves.
namespace UnityEngine.UI.Extensions
{
    public class UIVerticalScroller : MonoBehaviour
    {
        public GameObject[] _arrayOfElements;
        public int StartingIndex;

        int _selected;

        public int SelectedIndex
        {
            get { return _selected; }
            set { _selected = _arrayOfElements == null || _arrayOfElements.Length == 0 ? 0 : Mathf.Clamp(value, 0, _arrayOfElements.Length - 1); }
        }

        void OnEnable() { SelectedIndex = StartingIndex; }
    }
}
