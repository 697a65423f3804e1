// Stand-in for NGUI: widgets hold their values (text, spriteName, colour, alpha, value, depth) and
// draw nothing; tweens move from their start to their end over duration and then run their
// onFinished callbacks; a button runs its onClick when the player taps it; SpringPanel moves a
// panel at once.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}

/// <summary>
/// A callback; from a view, "Type.Method" names a public method of the nearest component of that
/// type. A method that takes a UISprite or a GameObject is handed the caller's own, as the prefab binds it.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    readonly string _spec;

    public EventDelegate(string spec)
    {
        _spec = spec;
    }

    public string methodName
    {
        get { return _spec.Substring(_spec.LastIndexOf('.') + 1); }
    }

    public Component Target(GameObject from)
    {
        System.Type type = PrefabView.FindType(_spec.Substring(0, _spec.LastIndexOf('.')));
        Component target = null;
        for (Transform t = from.transform; target == null && t != null; t = t.parent)
        {
            target = t.gameObject.GetComponent(type);
        }
        return target ?? from.transform.root.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType);
    }

    public void Execute(GameObject from)
    {
        Component target = Target(from);
        MethodInfo method = target.GetType().GetMethod(methodName);
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? from : (object)from.GetComponent(p.ParameterType)).ToArray();
        method.Invoke(target, args);
    }
}

/// <summary>A button: a tap on its object's collider runs onClick.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha { get; set; } = 1f;
    public int height { get; set; } = 100;

    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; } = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; } = "";
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Texture alphaTexture { get; set; }
    public Shader shader { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public int depth { get; set; }
    public int startingRenderQueue { get; set; } = 3000;
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
    [System.NonSerialized]
    public UIScrollView scrollView;
}

public class UIProgressBar : UIWidget
{
    float _value;

    /// <summary>Held to 0..1, as NGUI holds it.</summary>
    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
    public int characterLimit;
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        spring.target = pos;
        go.transform.localPosition = pos;
        return spring;
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float _elapsed = -1f;

    public bool isPlaying
    {
        get { return _elapsed >= 0f; }
    }

    public void ResetToBeginning()
    {
        _elapsed = -1f;
        Sample(0f);
    }

    public void PlayForward()
    {
        _elapsed = 0f;
        enabled = true;
    }

    void Update()
    {
        if (_elapsed < 0f)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float factor = duration <= 0f ? 1f : Mathf.Clamp01((_elapsed - delay) / duration);
        Sample(factor);
        if (factor >= 1f)
        {
            _elapsed = -1f;
            foreach (EventDelegate callback in onFinished.ToArray())
            {
                callback.Execute(gameObject);
            }
        }
    }

    protected virtual void Sample(float factor) { }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * factor;
        }
    }
}
