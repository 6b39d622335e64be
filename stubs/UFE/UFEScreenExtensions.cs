// Stand-in for the fighting engine's menu navigation: highlighting, moving between selectables by
// position, and handing each player's input of the frame to a screen's callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class UFEScreenExtensions
{
    public class MoveCursorCallback
    {
        readonly Action<float, float, bool, bool, bool, bool, AudioClip> action;
        readonly AudioClip sound;

        public MoveCursorCallback(Action<float, float, bool, bool, bool, bool, AudioClip> action, AudioClip sound)
        {
            this.action = action;
            this.sound = sound;
        }

        public void Invoke(float horizontalAxis, float verticalAxis, bool horizontalAxisDown, bool verticalAxisDown, bool confirmButtonDown, bool cancelButtonDown)
        {
            action(horizontalAxis, verticalAxis, horizontalAxisDown, verticalAxisDown, confirmButtonDown, cancelButtonDown, sound);
        }
    }

    public class ActionCallback
    {
        readonly Action<AudioClip> action;
        readonly AudioClip sound;

        public ActionCallback(Action<AudioClip> action, AudioClip sound)
        {
            this.action = action;
            this.sound = sound;
        }

        public void Invoke() { action(sound); }
    }

    static IEnumerable<Selectable> Selectables(UFEScreen screen)
    {
        return UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => IsUnder(s.transform, screen.transform));
    }

    static bool IsUnder(Transform t, Transform root)
    {
        return t == root || (t.parent != null && IsUnder(t.parent, root));
    }

    public static GameObject FindFirstSelectable(this UFEScreen screen)
    {
        Selectable first = Selectables(screen).FirstOrDefault();
        return first != null ? first.gameObject : null;
    }

    public static void HighlightOption(this UFEScreen screen, GameObject option)
    {
        foreach (Selectable s in Selectables(screen))
            s.highlighted = s.gameObject == option;
    }

    /// <summary>Moves the highlight with either player's axes; cancel plays its sound and runs the cancel action.</summary>
    public static void DefaultNavigationSystem(this UFEScreen screen, AudioClip moveCursorSound = null, AudioClip confirmSound = null, AudioClip cancelSound = null, Action cancelAction = null)
    {
        for (int player = 1; player <= 2; player++)
        {
            Vector3 direction = Direction(player);
            Selectable current = Selectables(screen).FirstOrDefault(s => s.highlighted);
            if (direction != Vector3.zero && current != null)
            {
                GameObject next = current.gameObject.FindSelectableGameObject(direction, screen.wrapInput);
                if (next != null && next != current.gameObject)
                {
                    screen.HighlightOption(next);
                    if (moveCursorSound != null) UFE.PlaySound(moveCursorSound);
                }
            }
            if (Input.GetButtonDown("P" + player + " Confirm") && confirmSound != null)
                UFE.PlaySound(confirmSound);
            if (Input.GetButtonDown("P" + player + " Cancel"))
            {
                if (cancelSound != null) UFE.PlaySound(cancelSound);
                if (cancelAction != null) cancelAction();
            }
        }
    }

    /// <summary>Hands the player's input of this frame to the callbacks.</summary>
    public static void SpecialNavigationSystem(this UFEScreen screen, int player, MoveCursorCallback moveCursorCallback = null, ActionCallback confirmCallback = null, ActionCallback cancelCallback = null)
    {
        string p = "P" + player + " ";
        float horizontal = Input.GetAxisRaw(p + "Horizontal");
        float vertical = Input.GetAxisRaw(p + "Vertical");
        bool confirm = Input.GetButtonDown(p + "Confirm");
        bool cancel = Input.GetButtonDown(p + "Cancel");
        if (moveCursorCallback != null)
            moveCursorCallback.Invoke(horizontal, vertical, horizontal != 0f, vertical != 0f, confirm, cancel);
        if (confirm && confirmCallback != null)
            confirmCallback.Invoke();
        if (cancel && cancelCallback != null)
            cancelCallback.Invoke();
    }

    static Vector3 Direction(int player)
    {
        float horizontal = Input.GetAxisRaw("P" + player + " Horizontal");
        float vertical = Input.GetAxisRaw("P" + player + " Vertical");
        return vertical != 0f ? (vertical > 0f ? Vector3.up : Vector3.down) : horizontal != 0f ? (horizontal > 0f ? Vector3.right : Vector3.left) : Vector3.zero;
    }

    /// <summary>
    /// The nearest active selectable that way by position, off the line counting double; with wrap,
    /// when there is none, the farthest one the other way. An empty white list limits nothing.
    /// </summary>
    public static GameObject FindSelectableGameObject(this GameObject from, Vector3 direction, bool wrap, IList<Selectable> whiteList = null)
    {
        var candidates = UnityEngine.Object.FindObjectsOfType<Selectable>()
            .Where(s => s.gameObject != from && (whiteList == null || whiteList.Count == 0 || whiteList.Contains(s)))
            .Select(s =>
            {
                Vector3 offset = s.transform.position - from.transform.position;
                float along = Vector3.Dot(offset, direction);
                return new { s.gameObject, along, across = (offset - direction * along).magnitude };
            }).ToList();
        var ahead = candidates.Where(c => c.along > 0.01f).OrderBy(c => c.along + 2f * c.across).FirstOrDefault();
        if (ahead == null && wrap)
            ahead = candidates.Where(c => c.along < -0.01f).OrderBy(c => c.along + 2f * c.across).FirstOrDefault();
        return ahead != null ? ahead.gameObject : null;
    }
}
