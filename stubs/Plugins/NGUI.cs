// Stand-in for NGUI's widgets, buttons, tweens and Localization: values held in memory, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// NGUI's UIWidget: a rectangle with a colour (centre pivot).
public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Vector2 localSize
    {
        get { return new Vector2(width, height); }
    }

    // Places the widget's rectangle (x, y = bottom left in its parent's space) as NGUI does for a centred pivot.
    public void SetRect(float x, float y, float width, float height)
    {
        Vector3 pos = transform.localPosition;
        pos.x = (float)Math.Floor(x + width * 0.5f + 0.5f);
        pos.y = (float)Math.Floor(y + height * 0.5f + 0.5f);
        transform.localPosition = pos;
        this.width = (int)Math.Floor(width + 0.5f);
        this.height = (int)Math.Floor(height + 0.5f);
    }
}

// NGUI's UISprite: a widget showing a named atlas sprite, possibly partly filled.
public class UISprite : UIWidget
{
    public string spriteName;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

// NGUI's UILabel: a widget showing text.
public class UILabel : UIWidget
{
    public string text = "";
}

// NGUI's UIProgressBar: a bar whose value runs 0..1.
public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;
    [SerializeField] float mAlpha = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

// NGUI's UISlider: a progress bar the player could drag.
public class UISlider : UIProgressBar
{
}

// NGUI's UIButtonColor: tints the widget on its object by button state.
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    State mState = State.Normal;
    bool mHasDefault;
    Color mDefaultColor;

    public State state
    {
        get { return mState; }
    }

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        if (!mHasDefault)
        {
            mDefaultColor = widget.color;
            mHasDefault = true;
        }
        widget.color = state == State.Disabled ? disabledColor : mDefaultColor;
    }
}

// NGUI's UIButton: also swaps the sprite on its object by state.
public class UIButton : UIButtonColor
{
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    [SerializeField] string mNormalSprite;

    // Setting it while the button is in its normal state shows it at once, as NGUI does.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            if (state == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Normal) SetSprite(mNormalSprite);
        if (state == State.Hover) SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
        if (state == State.Pressed) SetSprite(pressedSprite);
        if (state == State.Disabled) SetSprite(disabledSprite);
    }

    void SetSprite(string name)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(name))
        {
            sprite.spriteName = name;
        }
    }
}

// NGUI's UIInput: a text field; value is the typed text.
public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";

    // What is typed shows in the input's label.
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (label != null)
            {
                label.text = value;
            }
        }
    }
}

// NGUI's UIPopupList: a drop-down; value is the chosen item.
public class UIPopupList : MonoBehaviour
{
    public string value = "";
}

// NGUI's LanguageSelection: on a UIPopupList, it switches Localization to the language picked there.
public class LanguageSelection : MonoBehaviour
{
    UIPopupList list;

    void Awake()
    {
        list = GetComponent<UIPopupList>();
    }

    void Update()
    {
        if (list.value != Localization.language)
        {
            Localization.language = list.value;
        }
    }
}

// NGUI's UILocalize: on a UILabel, shows the text of its key in the chosen language, and follows a change.
public class UILocalize : MonoBehaviour
{
    public string key;
    string mLanguage;

    void Update()
    {
        if (mLanguage != Localization.language)
        {
            mLanguage = Localization.language;
            GetComponent<UILabel>().text = Localization.Get(key);
        }
    }
}

// NGUI's UIPanel: a group of widgets with a common alpha.
public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

// NGUI's UITweener: moves a value from -> to over duration seconds of scaled time, then disables itself.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor;

    protected abstract void OnUpdate(float factor);

    protected void Restart(float seconds)
    {
        duration = seconds;
        mFactor = 0f;
        enabled = true;
        if (seconds <= 0f)
        {
            Finish();
        }
    }

    void Update()
    {
        mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (mFactor >= 1f)
        {
            Finish();
        }
        else
        {
            OnUpdate(mFactor);
        }
    }

    void Finish()
    {
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
    }

    protected static T Prepare<T>(GameObject go) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        return tween;
    }
}

// NGUI's TweenAlpha: fades the widget, panel or renderer material on its object.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null) return widget.alpha;
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) return panel.alpha;
            Renderer r = GetComponent<Renderer>();
            if (r != null) return r.material.color.a;
            return 1f;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.alpha = value;
                return;
            }
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.alpha = value;
                return;
            }
            Renderer r = GetComponent<Renderer>();
            if (r != null)
            {
                Color c = r.material.color;
                c.a = value;
                r.material.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = factor >= 1f ? to : from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Prepare<TweenAlpha>(go);
        tween.from = tween.value;
        tween.to = alpha;
        tween.Restart(duration);
        return tween;
    }
}

// NGUI's TweenPosition: moves its object's localPosition.
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        if (factor >= 1f)
        {
            transform.localPosition = to;
            return;
        }
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * factor,
            from.y + (to.y - from.y) * factor, from.z + (to.z - from.z) * factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Prepare<TweenPosition>(go);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.Restart(duration);
        return tween;
    }
}

// NGUI's Localization: a CSV table (first row KEY,LANG1,LANG2...) and the chosen language.
public static class Localization
{
    static List<string> mLanguages = new List<string>();
    static Dictionary<string, string[]> mTable = new Dictionary<string, string[]>();
    static string mLanguage;

    public static string language
    {
        get { return mLanguage ?? (mLanguages.Count > 0 ? mLanguages[0] : ""); }
        set { mLanguage = value; }
    }

    public static void Load(TextAsset asset)
    {
        mLanguages = new List<string>();
        mTable = new Dictionary<string, string[]>();
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0)
        {
            return;
        }
        for (int i = 1; i < rows[0].Count; i++)
        {
            mLanguages.Add(rows[0][i].Trim());
        }
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || row[0].Trim().Length == 0)
            {
                continue;
            }
            string[] values = new string[mLanguages.Count];
            for (int i = 0; i < values.Length && i + 1 < row.Count; i++)
            {
                values[i] = row[i + 1].Replace("\\n", "\n");
            }
            mTable[row[0].Trim()] = values;
        }
    }

    public static string Get(string key)
    {
        string[] values;
        if (key == null || !mTable.TryGetValue(key, out values))
        {
            return key;
        }
        int index = mLanguages.IndexOf(language);
        if (index >= 0 && !string.IsNullOrEmpty(values[index]))
        {
            return values[index];
        }
        if (values.Length > 0 && !string.IsNullOrEmpty(values[0]))
        {
            return values[0];
        }
        return key;
    }

    internal static void ResetState()
    {
        mLanguages = new List<string>();
        mTable = new Dictionary<string, string[]>();
        mLanguage = null;
    }

    // Rows of fields; quoted fields may hold commas, doubled quotes and line breaks.
    static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool rowHasData = false;
        text = (text ?? "").TrimStart('\uFEFF');
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
                rowHasData = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Clear();
                rowHasData = true;
            }
            else if (c == '\r' || c == '\n')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                if (rowHasData || field.Length > 0)
                {
                    row.Add(field.ToString());
                    rows.Add(row);
                }
                row = new List<string>();
                field.Clear();
                rowHasData = false;
            }
            else
            {
                field.Append(c);
                rowHasData = true;
            }
        }
        if (rowHasData || field.Length > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
