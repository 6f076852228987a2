/*
 * Wraps a LitJson JsonData value behind a JSON-object style interface of typed getters, indexers
 * and add methods. The typed getters return a default and log an error instead of throwing when
 * the value has the wrong type. Arrays grow through Add and the one-argument AddField overloads,
 * and objects grow through AddField with a name. Each logs and refuses to change a value of the
 * other kind, so a container must first be built with JSONObject(Type.ARRAY) or
 * JSONObject(Type.OBJECT).
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JSONObject
{

    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
    /// <summary>
    /// The wrapped value; null only when the string constructor fails both attempts, in which case
    /// type reports NULL and print returns an empty string.
    /// </summary>
    private JsonData jsonData;

    #region init functions
    #region enum function
    /// <summary>
    /// NUMBER maps to LitJson's Double, and a value with no type set stays None, which type reports
    /// as NULL.
    /// </summary>
    public JSONObject(Type t)
    {
        JsonType liType = JsonType.None;
        switch (t)
        {
            case Type.NULL:
                {
                    liType = JsonType.None;
                    break;
                }
            case Type.STRING:
                {
                    liType = JsonType.String;
                    break;
                }
            case Type.NUMBER:
                {
                    liType = JsonType.Double;
                    break;
                }
            case Type.OBJECT:
                {
                    liType = JsonType.Object;
                    break;
                }
            case Type.ARRAY:
                {
                    liType = JsonType.Array;
                    break;
                }
            case Type.BOOL:
                {
                    liType = JsonType.Boolean;
                    break;
                }

            default:
                break;
        }

        jsonData = new JsonData();
        jsonData.SetJsonType(liType);
    }

    #endregion

    #region bool init function
    public JSONObject(bool b)
    {
        jsonData = new JsonData(b);
    }
    #endregion

    #region double init function
    public JSONObject(double f)
    {
        jsonData = new JsonData(f);
    }
    #endregion

    #region int init function
    public JSONObject(int i)
    {
        jsonData = new JsonData(i);
    }
    #endregion

    #region long init function
    public JSONObject(long i)
    {
        jsonData = new JsonData(i);
    }
    #endregion

    #region Dictionary function
    /// <summary>
    /// Each value is stored as a string field, so the text "1" stays text and is not parsed as a
    /// number.
    /// </summary>
    public JSONObject(Dictionary<string, string> dic)
    {
        jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        foreach (var item in dic)
        {
            jsonData[item.Key] = item.Value;
        }
    }
    #endregion

    #region null function
    /// <summary>
    /// Leaves a JsonData with no type set, so Add and AddField refuse to grow it.
    /// </summary>
    public JSONObject()
    {
        jsonData = new JsonData();
    }
    #endregion

    #region string function
    /// <summary>
    /// A null argument gives an empty value, blank text is kept as a string, and anything else is
    /// parsed as JSON. Text that does not parse is kept as a plain string, so "12" becomes the
    /// number 12 while "abc" becomes the string abc.
    /// </summary>
    public JSONObject(string str)
    {
        if (str == null)
        {
            jsonData = new JsonData();
            return;
        }

        if (str.Trim() == string.Empty)
        {
            jsonData = new JsonData(str);
            return;
        }

        try
        {
            jsonData = JsonMapper.ToObject(str);
        }
        catch (Exception)
        {
            try
            {
                jsonData = new JsonData(str);
            }
            catch (Exception)
            {
                Debug.LogError("JSON FORMAT ERROR!");
            }
        }
    }
    #endregion

    #region jsonData data function
    public JSONObject(JsonData data)
    {
        if (data == null)
        {
            jsonData = new JsonData();
            return;
        }

        jsonData = data;
    }
    #endregion
    #endregion

    #region output data getter,  also return defalut value if data is null
    public Type type
    {
        get
        {
            if (jsonData == null)
                return Type.NULL;

            return LitJsonType2JsonObjectType(jsonData.GetJsonType());
        }
    }

    public string str
    {
        get
        {
            if (jsonData != null)
            {
                if (jsonData.IsString)
                {
                    return (string)jsonData;
                }
            }

            Debug.LogError("ERROR! IT'S NOT A STRING TYPE JSON:" + type);
            return string.Empty;
        }
    }

    /// <summary>
    /// Ints and longs are widened to double; any other type logs and yields 0.
    /// </summary>
    public double n
    {
        get
        {
            if (jsonData != null)
            {
                if (jsonData.IsDouble || jsonData.IsInt || jsonData.IsLong)
                {
                    if (jsonData.IsDouble)
                        return (double)jsonData;
                    if (jsonData.IsInt)
                        return (int)jsonData;
                    return (long)jsonData;
                }
            }

            Debug.LogError("ERROR! IT'S NOT A DOUBLE TYPE JSON:" + type);
            return 0;
        }
    }

    /// <summary>
    /// Doubles are not accepted, so a value parsed from 3.5 or 3.0 logs an error and returns 0.
    /// </summary>
    public long l
    {
        get
        {
            if (jsonData != null)
            {
                if (jsonData.IsLong || jsonData.IsInt)
                {
                    if (jsonData.IsInt)
                        return (int)jsonData;
                    return (long)jsonData;
                }
            }

            Debug.LogError("ERROR! IT'S NOT A LONG TYPE JSON:" + type);
            return 0;
        }
    }

    public bool b
    {
        get
        {
            if (jsonData != null)
            {
                if (jsonData.IsBoolean)
                {
                    return (bool)jsonData;
                }
            }

            Debug.LogError("ERROR! IT'S NOT A BOOL TYPE JSON:" + type);
            return false;
        }
    }

    public JsonBetterList<JSONObject> list
    {
        get
        {
            return jsonData.GetLists();
        }
    }

    public JsonBetterList<string> keys
    {
        get
        {
            return jsonData.GetKeys();
        }
    }
    #endregion

    private JSONObject.Type LitJsonType2JsonObjectType(JsonType type)
    {
        JSONObject.Type tp = JSONObject.Type.NULL;
        switch (type)
        {
            case JsonType.None:
                tp = JSONObject.Type.NULL;
                break;
            case JsonType.Array:
                tp = JSONObject.Type.ARRAY;
                break;
            case JsonType.Boolean:
                tp = JSONObject.Type.BOOL;
                break;
            case JsonType.Int:
            case JsonType.Long:
            case JsonType.Double:
                tp = JSONObject.Type.NUMBER;
                break;
            case JsonType.Object:
                tp = JSONObject.Type.OBJECT;
                break;
            case JsonType.String:
                tp = JSONObject.Type.STRING;
                break;

            default:
                break;
        }

        return tp;
    }

    /// <summary>
    /// Stores the text directly through JsonData's string conversion, skipping the parse that the
    /// string constructor does, so "12" stays a string here.
    /// </summary>
    public static JSONObject StringJson(string str)
    {
        if (str == null)
            return new JSONObject();

        return new JSONObject(Type.STRING) { jsonData = str };
    }

    public JSONObject this[int index]
    {
        get
        {
            // An index past the end returns null rather than throwing.
            if (jsonData != null && index < list.Count)
                return list[index];

            return null;
        }
    }

    public JSONObject this[string index]
    {
        get
        {
            // A missing key, a non-object value or any other failure in the lookup returns null,
            // so callers such as GetAdItems must null-check the result.
            try
            {
                return jsonData.GetDictionary()[index];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public Dictionary<string, JSONObject> ToDictionary()
    {
        return jsonData.ToDirectory();
    }

    public override string ToString()
    {
        return print();
    }

    public string print()
    {
        if (jsonData != null)
        {
            return jsonData.ToJson();
        }

        return string.Empty;
    }

    #region add funtion
    #region add bool
    public void AddField(bool val)
    {
        Add(new JSONObject(val));
    }
    #endregion

    #region add double
    public void AddField(double val)
    {
        Add(new JSONObject(val));
    }
    #endregion

    #region add int
    public void AddField(int val)
    {
        Add(new JSONObject(val));
    }
    #endregion

    #region add string
    public void AddField(string val)
    {
        Add(new JSONObject(val));
    }
    #endregion

    #region add JsonObj to Json list,, Json type is Array
    public void AddField(JSONObject val)
    {
        Add(val);
    }
    #endregion

    #region add Json to Json list,, Json type is Array
    /// <summary>
    /// Logs and returns for a null argument or when this value is not an array.
    /// </summary>
    public void Add(JSONObject obj)
    {
        if (obj == null)
            Debug.LogError("ERROR! OBJ IS NULL,DO NOT TRY TO ADD A NULL VALUE.");
        else
        {
            if (type != Type.ARRAY)
            {
                Debug.LogError("tried to add an object to a non-array JSONObject.");
                return;
            }
            jsonData.Add(obj.jsonData);
            jsonData.ResetList();
        }
    }
    #endregion

    #region add bool to Json key-value
    public void AddField(string name, bool val)
    {
        AddField(name, new JSONObject(val));
    }
    #endregion

    #region add double to Json key-value
    public void AddField(string name, double val)
    {
        AddField(name, new JSONObject(val));
    }
    #endregion

    #region add int to Json key-value
    public void AddField(string name, int val)
    {
        AddField(name, new JSONObject(val));
    }
    #endregion

    #region add string to Json key-value
    /// <summary>
    /// The value goes through the parsing string constructor, so AddField(name, "7") stores a
    /// number; StringJson keeps text as a string.
    /// </summary>
    public void AddField(string name, string val)
    {
        AddField(name, new JSONObject(val));
    }
    #endregion

    #region add JsonObj to Json key-value
    /// <summary>
    /// Assigning through the indexer replaces any existing value under the same name, which is how
    /// AddRecommendTimes updates a count.
    /// </summary>
    public void AddField(string name, JSONObject obj)
    {
        if (obj == null)
            Debug.LogError("ERROR! OBJ IS NULL,DO NOT TRY TO ADD A NULL VALUE.");
        else
        {
            if (type != Type.OBJECT)
            {
                Debug.LogWarning("tried to add a field to a non-object JSONObject.");
                return;
            }
            jsonData[name] = obj.jsonData;
            jsonData.ResetKeys();
            jsonData.ResetList();
        }
    }

    /// <summary>
    /// Same as AddField with a JSONObject, including the overwrite of an existing key.
    /// </summary>
    public void SetField(string name, JSONObject obj)
    {
        AddField(name, obj);
    }

    #endregion
    #endregion

    #region get value from json
    public JSONObject GetField(string name)
    {
        return this[name];
    }

    /// <summary>
    /// Returns false rather than an error for a non-object or a null name.
    /// </summary>
    public bool HasField(string name)
    {
        if (type == Type.OBJECT && name != null && jsonData != null)
            return jsonData.ContainsKey(name);
        return false;
    }
    #endregion

    #region clear data
    public void Clear()
    {
        jsonData.Clear();
    }
    #endregion

    /// <summary>
    /// The copy wraps the same JsonData reference, so changes through one wrapper show in the
    /// other.
    /// </summary>
    public JSONObject Copy()
    {
        if (jsonData == null)
            return null;

        return new JSONObject(jsonData);
    }

}
