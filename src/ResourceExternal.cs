using System;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

//界面文字（Strings.resx）
public static class ResourceExternal
{
    static readonly ResourceManager table = new ResourceManager("Strings", typeof(ResourceExternal).Assembly);

    public static string Name(int id)
    {
        return Name(id.ToString());
    }

    //表中没有的 "exp_<文字>" 即其文字，其他没有的键为 ""
    public static string Name(string key)
    {
        string text = table.GetString(key);
        if (text != null) return text;
        return key.StartsWith("exp_") ? key.Substring(4) : "";
    }

    public static string ErrMsg(int id, params string[] args)
    {
        return ResourceControl.GetErrMsg(Name(id), args);
    }
}

public static class ResourceControl
{
    //Tag 为表中编号的控件（含子控件）取表中文字
    public static void LoadResStrings(Control form, bool children)
    {
        string id = form.Tag as string;
        string text = string.IsNullOrEmpty(id) ? null : LoadResString(id, null);
        if (text != null) form.Text = text;
        if (!children) return;
        foreach (Control c in form.Controls)
            LoadResStrings(c, true);
    }

    public static string LoadResString(string key, string defaultText)
    {
        string text = ResourceExternal.Name(key);
        return text == "" ? defaultText : text;
    }

    //依次以参数替换文字中的 '@'
    public static string GetErrMsg(string text, string[] args)
    {
        foreach (string arg in args)
        {
            int i = text.IndexOf('@');
            if (i < 0) break;
            text = text.Substring(0, i) + arg + text.Substring(i + 1);
        }
        return text;
    }
}

public static class Pubfunc
{
    public static bool isNumeric(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d);
    }

    public static bool f_itemExists(string item, string list, string sep)
    {
        if (string.IsNullOrEmpty(list)) return false;
        return Array.IndexOf(list.Split(new string[] { sep }, StringSplitOptions.None), item) >= 0;
    }

    //把 items 中 set 没有的项加到 set
    public static void f_mergeSet(string items, ref string set, char sep)
    {
        foreach (string item in items.Split(sep))
        {
            if (item != "" && !f_itemExists(item, set, sep.ToString()))
                f_appItemToList(item, ref set, sep.ToString());
        }
    }

    public static void f_appItemToList(string item, ref string list, string sep)
    {
        list = string.IsNullOrEmpty(list) ? item : list + sep + item;
    }
}
