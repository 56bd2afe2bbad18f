using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

namespace Example
{
    /// <summary>
    /// The player's side of the host: runs frames and turns typed commands into the finger's taps,
    /// button presses and scrolls, and prints what the screen shows.
    /// </summary>
    public class Player
    {
        public const float Frame = 1 / 30f;

        /// <summary>
        /// Runs one command; false once the game has quit.
        /// </summary>
        public bool Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return !Host.QuitRequested;
            switch (words[0])
            {
                case "wait": Wait(Number(words, 1)); break;
                case "tap": Tap(Number(words, 1), Number(words, 2)); break;
                case "click": Click(words.Length > 1 ? words[1] : string.Empty); break;
                case "scroll": Scroll((int)Number(words, 1)); break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("Commands: wait S, tap X Y, click NAME, scroll N, show"); break;
            }
            return !Host.QuitRequested;
        }

        static float Number(string[] words, int index)
        {
            float value;
            return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public void Wait(float seconds)
        {
            for (float t = 0; t < seconds - Frame / 2 && !Host.QuitRequested; t += Frame)
                Host.Step(Frame);
        }

        /// <summary>
        /// A finger on the world point, held for a few frames, then lifted.
        /// </summary>
        public void Tap(float x, float y)
        {
            var camera = Camera.main;
            if (camera == null)
                return;
            var screen = camera.WorldToScreenPoint(new Vector3(x, y));
            Input.Set(screen, true);
            Wait(3 * Frame);
            Input.Set(screen, false);
            Wait(Frame);
        }

        /// <summary>
        /// Presses the button of that name as a finger would: only when it is active and
        /// interactable and its canvas and raycaster are on.
        /// </summary>
        public bool Click(string name)
        {
            foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                if (button.name != name || !button.interactable || !button.enabled)
                    continue;
                var canvas = button.GetComponentInParent<Canvas>();
                var raycaster = button.GetComponentInParent<GraphicRaycaster>();
                if (canvas == null || !canvas.enabled || raycaster == null || !raycaster.enabled)
                    continue;
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    // The player's event system logs what a handler throws, and the game goes on.
                    Host.Errors.Add(e);
                    Console.WriteLine("Exception: " + e);
                }
                Wait(Frame);
                return true;
            }
            Console.WriteLine("Nothing to press: " + name);
            return false;
        }

        public void Scroll(int index)
        {
            var scroller = UnityEngine.Object.FindObjectOfType<UIVerticalScroller>();
            if (scroller != null && scroller.enabled)
                scroller.SelectedIndex = index;
            Wait(Frame);
        }

        /// <summary>
        /// The active scene, every active object that draws, and the sounds that play.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            var scene = SceneManager.GetActiveScene();
            text.AppendLine("Scene " + scene.buildIndex + ": " + scene.path);
            foreach (var component in UnityEngine.Object.FindObjectsOfType<Component>())
            {
                var line = Describe(component);
                if (line != null)
                    text.AppendLine("  " + line);
            }
            foreach (var source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
                if (source.isPlaying)
                    text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  sound {0} volume {1:0.##}", source.clip.name, source.volume));
            return text.ToString();
        }

        static string Describe(Component component)
        {
            var line = new StringBuilder(component.name);
            var sprite = component as SpriteRenderer;
            var graphic = component as Graphic;
            var canvas = graphic != null ? graphic.GetComponentInParent<Canvas>() : null;
            if (sprite != null)
                line.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}) sprite {2} alpha {3:0.##}", component.transform.position.x,
                    component.transform.position.y, sprite.sprite != null ? sprite.sprite.name : "none", sprite.color.a);
            else if (graphic != null && graphic.enabled && canvas != null && canvas.enabled)
            {
                var label = graphic as TextMeshProUGUI;
                var image = graphic as Image;
                if (label != null)
                    line.Append(" text \"" + label.text + "\"");
                if (image != null && image.sprite != null)
                    line.Append(" sprite " + image.sprite.name);
                if (image != null && image.fillAmount < 1)
                    line.AppendFormat(CultureInfo.InvariantCulture, " fill {0:0.##}", image.fillAmount);
                line.AppendFormat(CultureInfo.InvariantCulture, " alpha {0:0.##}", graphic.color.a);
                var button = graphic.GetComponent<Button>();
                if (button != null && !button.interactable)
                    line.Append(" (off)");
            }
            else
                return null;
            var animator = component.GetComponent<Animator>();
            if (animator != null && animator.runtimeAnimatorController != null)
                line.Append(" [" + animator.runtimeAnimatorController.name + (animator.enabled ? "]" : ", stopped]"));
            else if (animator != null && animator.State != null)
                line.Append(" [" + animator.State + "]");
            return line.ToString();
        }
    }
}
