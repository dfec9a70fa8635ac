/*
 * Loads a JSON data table into memory and answers lookups on it. Text comes from a raw file, a
 * Resources asset or an asset bundle, and is decrypted unless it is raw. ParseAssetText turns it
 * into rows of T and hands each row to the subclass's Add, which stores a ClassSerializer-encoded
 * copy in DatasById. Every read decodes the stored value again, and a missing row comes back as a
 * default T rather than an error. The two subclasses differ in whether rows are also indexed by a
 * typed key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Common;
using MiniJSON;

public abstract class DataTableMgrBase<T> where T : struct
{
	/// <summary>
	/// Set only after a successful parse. Every load entry point returns at once when it is true,
	/// so a loaded table is never parsed again.
	/// </summary>
	public bool LoadDone = false;

	protected abstract void		Add(T dataTable);

	public delegate bool DataComparer<in TType,in TCondition>(TType type, TCondition condition);

	protected readonly Dictionary<int, T> DatasById = new Dictionary<int, T>();

	protected					DataTableMgrBase() {}

	/// <summary>
	/// Returns whether the table is loaded. It is false when the Resources asset is missing or the
	/// text is not a JSON array, and true when the text parses, even if the array is empty.
	/// </summary>
	public bool LoadDataTable(string fileName, bool useRawData, bool isLocal = false)
	{
		if(this.LoadDone)
		{
			return this.LoadDone;
		}

		string plainText = string.Empty;

		if(useRawData)
		{
			plainText = BRIVETIXUtil.LoadString(this.GetRawDataPath(fileName));
		}
		else
		{
			if(isLocal)
			{
				TextAsset asset = Resources.Load("DataTable/" + fileName, typeof(TextAsset)) as TextAsset;
				if(asset == null)
				{
					return this.LoadDone;
				}
				plainText = asset.ToString();
			}
			else
			{
                plainText = BRIVETIXUtil.LoadString(BRIVETIXUtil.GetRawAssetBundlePath() + "DataTable/" + fileName + ".txt");
			}

			// Raw files are plain JSON; only the Resources and asset bundle paths go through
			// decryption.
			plainText = CryptMgr.Decrypt(plainText);
		}

		if(!this.ParseAssetText(plainText))
		{
			return this.LoadDone;
		}
	
		this.LoadDone = true;
		return this.LoadDone;
	}

	[Obsolete]
	public IEnumerator LoadDataTableAsync(string fileName, bool useRawData)
	{
		if(this.LoadDone)
		{
			yield break;
		}

		string plainText = string.Empty;

		if(useRawData)
		{
			plainText = BRIVETIXUtil.LoadString(this.GetRawDataPath(fileName));
		}
		else
		{	
			ResourceRequest request	= Resources.LoadAsync("DataTable/" + fileName, 
																typeof(TextAsset));
			while(!request.isDone)
			{
				yield return null;
			}

			if(request.asset == null)
			{
				yield break;
			}

			plainText = CryptMgr.Decrypt(request.asset.ToString());
		}

		if(!this.ParseAssetText(plainText))
		{
			yield break;
		}

		this.LoadDone = true;
	}

	public IEnumerator LoadFromAssetBundle(string assetBundleName, string fileName)
	{
		if(this.LoadDone)
		{
			yield break;
		}

		AssetBundleMgr.LoadAssetOperation request = AssetBundleMgr.LoadAssetAsync(assetBundleName, fileName, typeof(TextAsset));
		if(request == null)
		{
			yield break;
		}

		yield return request;

		TextAsset asset = request.GetAsset<TextAsset>();
		string plainText = CryptMgr.Decrypt(asset.ToString());
		
		if(!this.ParseAssetText(plainText))
		{
			yield break;
		}
		
		this.LoadDone = true;
	}

	private string GetRawDataPath(string fileName)
	{
		StringBuilder buffer = new StringBuilder();
		buffer.Append(Application.dataPath);
		// Resolves two levels above Application.dataPath; for example, ItemDataTable maps to
		// <dataPath>/../../DataTable/RawData/ItemDataTable.txt.
		buffer.Append("/../../DataTable/RawData/");
		buffer.Append(fileName);
		buffer.Append(".txt");

		return buffer.ToString();
	}

	private bool ParseAssetText(string assetText)
	{
		if(null == assetText)
		{
			return false;
		}

		IList list = Json.Deserialize(assetText) as IList;
		if(null == list) { return false; }

		// Each array element must be a JSON object; any other element makes the foreach cast throw
		// instead of returning false.
		foreach(IDictionary dictionary in list)
		{
			T dataTable = new T();
			ClassSerializer.DictionaryTo(dictionary, out dataTable);

			this.Add(dataTable);
		}

		return true;
	}

	/// <summary>
	/// 모든 데이터들을 반환합니다.
	/// </summary>
	public Dictionary<int,T> GetWholeDatas()
	{
		// Hands out the internal dictionary itself, with values still in their encoded form rather
		// than decoded copies.
		return this.DatasById;
	}

	/// <summary>
	/// 데이터가 있는지 확인합니다.
	/// </summary>
	public bool IsExist(int id)
	{
		return this.DatasById.ContainsKey(id);
	}

	/// <summary>
	/// 해당하는 ID의 데이터를 반환합니다.
	/// </summary>
	public T GetData(int id)
	{
		if(!this.DatasById.ContainsKey(id))
		{
			return new T();
		}

		return ClassSerializer.Decode<T>(this.DatasById[id]);
	}

	public T GetDataByIndex(int index)
	{
		// Walks the dictionary in its enumeration order up to the index-th entry. A negative or
		// too large index returns a default T.
		if(index < this.DatasById.Count)
		{
			int nCount = 0;
			foreach(var pair in DatasById)
			{
				if(nCount == index)
				{
					return ClassSerializer.Decode<T>(pair.Value);
				}
				nCount++;
			}
		}
		
		return new T();
	}

	/// <summary>
	/// TCondition 과 같은 조건 정보를 가지고 있는 데이터를 찾아 반환합니다.
	/// </summary>
	public T GetData<TCondition>(DataComparer<T,TCondition> comparer, TCondition condition)
	{
		Dictionary<int, T>.Enumerator iter = this.DatasById.GetEnumerator();
		while(iter.MoveNext())
		{
			// Every row is decoded before it is tested, so each call is a full scan, and the first
			// match in enumeration order wins.
			T table = ClassSerializer.Decode<T>(iter.Current.Value);

			if(comparer(table, condition))
			{
				return table;
			}
		}

		return new T();
	}

	/// <summary>
	/// TCondition 과 같은 조건 정보를 가지고 있는 데이터를 반환합니다.
	/// </summary>
	public T[] FindData<TCondition>(DataComparer<T,TCondition> comparer, TCondition condition)
	{
		List<T> list = this.FindDataList(comparer, condition);
		return list.ToArray();
	}   	

	/// <summary>
	/// TCondition 과 같은 조건 정보를 가지고 있는 데이터를 List 형태로 반환합니다.
	/// </summary>
	public List<T> FindDataList<TCondition>(DataComparer<T, TCondition> comparer, TCondition condition)
	{
		List<T> list = new List<T>();
		
		Dictionary<int, T>.Enumerator iter = this.DatasById.GetEnumerator();
		while(iter.MoveNext())
		{
			T table = ClassSerializer.Decode<T>(iter.Current.Value);
		
			if(comparer(table, condition))
			{
				list.Add(table);
			}
		}
		
		return list;
	}

	/// <summary>
	/// 입력한 ID 보다 큰 ID를 찾습니다.
	/// 적합한 ID가 없을 경우 -1을 반환합니다.
	/// </summary>
    public int GetNextId(int id)
    {
        // Returns the key enumerated right after id, with no numeric comparison. With keys
        // enumerated 10, 20, 30, GetNextId(20) gives 30, while GetNextId(30) or an absent id gives
        // -1.
        bool found = false;
        Dictionary<int, T>.Enumerator iter = this.DatasById.GetEnumerator();
		while(iter.MoveNext())
		{
            if(found)
            {
                return iter.Current.Key;
            }
            
            if(iter.Current.Key == id)
            {
                found = true;
            }
		}

        return -1;
    }

	public int GetDataCount()
	{
		return this.DatasById.Count;
	}
}

public class DataTableMgr<T> : DataTableMgrBase<T> where T : struct, DataClass.IBaseData
{
	public DataTableMgr() {}

	protected override void Add(T dataTable)
	{
		// A repeated ID keeps the first row read and silently drops the later one.
		if(this.DatasById.ContainsKey(dataTable.ID))
		{	// 중복된 ID가 존재합니다.
			return;
		}

		int key = dataTable.ID;
		T value = ClassSerializer.Encode(dataTable);
		this.DatasById.Add(key, value);
	}
}


public class DataTableMgr<T,TKey> : DataTableMgrBase<T>
	where T : struct, DataClass.IBaseData<TKey>
	where TKey : IConvertible
{
	private readonly Dictionary<TKey, T> _datasByKey;

	public DataTableMgr(IEqualityComparer<TKey> comparer)
	{
		this._datasByKey = new Dictionary<TKey, T>(comparer);
	}

	protected override void Add(T dataTable)
	{
		if(this.DatasById.ContainsKey(dataTable.ID))
		{	// 중복된 ID가 존재합니다.
			return;
		}
		
		int id = dataTable.ID;
		T value = ClassSerializer.Encode(dataTable);
		// The row is stored by ID before any key checks, so a row with a zero or duplicate key can
		// still be reached through the int ID lookups.
		this.DatasById.Add(id, value);

		// Key가 0 값일때는 추가하지 않습니다.
		try
		{
			// Keys that convert to 0, such as "0", stay out of the key index. A key that cannot
			// convert, such as "Intro", throws; the exception is swallowed and the key is indexed
			// anyway.
			if(dataTable.Key.ToInt32(null) == 0)
			{
				return;
			}
		}
		catch(Exception)
		{

		}

		// A repeated key keeps the first row; the later row stays reachable by ID only.
		if(this._datasByKey.ContainsKey(dataTable.Key))
		{	// 중복된 키가 존재합니다.
			return;
		}

		TKey key = dataTable.Key;
		this._datasByKey.Add(key, value);
	}

	public bool	IsExist(TKey key)
	{
		return this._datasByKey.ContainsKey(key);	
	}

	public T GetData(TKey key)
	{
		if(!this._datasByKey.ContainsKey(key))
		{
			return new T();
		}

		return ClassSerializer.Decode<T>(this._datasByKey[key]);
	}
}
