/*
 * Fades sets of UI graphics that are configured in the inspector and picked by array index. Each
 * public call checks the index against the groups array. An index that is too large is logged and
 * the call returns. Otherwise the call goes to the matching UIGroup, which applies the colour to
 * every graphic in its list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameHelper;

namespace TapTraffic
{
    public class FadeUIInGroup : MonoBehaviour
    {

        /// <summary>
        /// Holds one slot by default, and the callers in this program use index 0.
        /// </summary>
        [SerializeField]
        private UIGroup[] groups = new UIGroup[1];

        public void FadeIn(int groupIndex)
        {
            if (groupIndex >= groups.Length)
            {
                Debug.LogFormat("No Grouped At Index = {0}", groupIndex);
                return;
            }
            groups[groupIndex].FadeIn();
        }

        public void FadeOut(int groupIndex)
        {
            if (groupIndex >= groups.Length)
            {
                Debug.LogFormat("No Grouped At Index = {0}", groupIndex);
                return;
            }

            groups[groupIndex].FadeOut();
        }

        public void SetGroupColor(int groupIndex, Color color)
        {
            if (groupIndex >= groups.Length)
            {
                Debug.LogFormat("No Grouped At Index = {0}", groupIndex);
                return;
            }

            groups[groupIndex].SetUIColor(color);
        }


        [Serializable]
        private class UIGroup
        {
            public float Wait;
            public float FadeDuration;
            public MaskableGraphic[] UIList;

            /// <summary>
            /// Passes each graphic to Helper.ChangeUIColor with the same target colour and
            /// FadeDuration, so every member of the group changes together.
            /// </summary>
            private void Fade(Color fadeToColor)
            {
                for (int i = 0; i < UIList.Length; i++)
                {
                    Helper.ChangeUIColor(UIList[i], fadeToColor, FadeDuration);
                }
            }

            public void FadeIn()
            {
                Fade(Color.white);
            }

            public void FadeOut()
            {
                // Transparent white: the RGB stays white and only the alpha is zero.
                Fade(new Color(1f, 1f, 1f, 0));
            }

            /// <summary>
            /// Sets the colour at once with no tween. InGameMenu uses this to make a group
            /// invisible just before calling FadeIn.
            /// </summary>
            public void SetUIColor(Color color)
            {
                for (int i = 0; i < UIList.Length; i++)
                {
                    UIList[i].color = color;
                }
            }
        }

    }
}
