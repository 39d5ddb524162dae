// Stand-in for the JSONObject plug-in: a JSON value tree (object, array, string, number, bool or null), parsed with LitJson.
using System.Collections.Generic;
using LitJson;

public class JSONObject
{
    public string str;
    public float n;
    public bool b;
    public List<JSONObject> list;
    List<string> keys;
    readonly JsonData data;

    /// <summary>Parses m_text; empty or malformed text gives a null value. Depth limits are not applied (the game passes -2, no limit).</summary>
    public JSONObject(string m_text, int m_maxDepth = -2, bool m_storeExcessLevels = false, bool m_strict = false)
        : this(Parse(m_text))
    {
    }

    JSONObject(JsonData m_data)
    {
        data = m_data;
        if (m_data == null)
        {
            return;
        }
        if (m_data.IsObject)
        {
            list = new List<JSONObject>();
            keys = new List<string>();
            foreach (string key in m_data.Keys)
            {
                keys.Add(key);
                list.Add(new JSONObject(m_data[key]));
            }
        }
        else if (m_data.IsArray)
        {
            list = new List<JSONObject>();
            for (int i = 0; i < m_data.Count; i++)
            {
                list.Add(new JSONObject(m_data[i]));
            }
        }
        else if (m_data.IsString)
        {
            str = (string)m_data;
        }
        else if (m_data.IsBoolean)
        {
            b = (bool)m_data;
        }
        else if (m_data.IsInt)
        {
            n = (int)m_data;
        }
        else if (m_data.IsLong)
        {
            n = (long)m_data;
        }
        else if (m_data.IsDouble)
        {
            n = (float)(double)m_data;
        }
    }

    static JsonData Parse(string m_text)
    {
        if (string.IsNullOrWhiteSpace(m_text))
        {
            return null;
        }
        try
        {
            return JsonMapper.ToObject(m_text);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public bool IsNull
    {
        get { return data == null; }
    }

    /// <summary>Number of elements of an array or fields of an object; -1 for other values.</summary>
    public int Count
    {
        get { return list == null ? -1 : list.Count; }
    }

    public JSONObject this[int m_index]
    {
        get { return list[m_index]; }
    }

    /// <summary>The named field of an object, or null when this is not an object or has no such field.</summary>
    public JSONObject GetField(string m_name)
    {
        int index = keys == null ? -1 : keys.IndexOf(m_name);
        return index < 0 ? null : list[index];
    }

    public override string ToString()
    {
        return data == null ? "null" : data.ToJson();
    }
}
