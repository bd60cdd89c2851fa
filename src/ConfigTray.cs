/*
 * Parses a JSON array into a list of config rows and indexes the rows by id for lookup.
 */
using System.Collections.Generic;
using LitJson;

//配置项基类,id为表中的主键
public class ConfigBase
{
    /// <summary>
    /// Used as the dictionary key in ConfigTray.
    /// </summary>
    public int id;
}

//一张配置表
public class ConfigTray<T> where T : ConfigBase
{
    public List<T> mDataList = new List<T>();
    protected Dictionary<int, T> mDataDic = new Dictionary<int, T>();

    public void SetUp(string _text)
    {
        mDataList = JsonMapper.ToObject<List<T>>(_text);
        mDataDic.Clear();
        for (int i = 0; i < mDataList.Count; i++)
        {
            // When ids repeat, the dictionary keeps the last row while the list keeps all of them.
            mDataDic[mDataList[i].id] = mDataList[i];
        }
    }

    public T GetConfig(int _id)
    {
        // A missing id returns null.
        T result = null;
        mDataDic.TryGetValue(_id, out result);
        return result;
    }
}
