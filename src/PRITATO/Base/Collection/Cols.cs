/*
 * Wraps NameObjectCollectionBase as a collection of objects reached by string key or by position.
 */
using System.Collections.Specialized;

namespace PRITATO.Base.Collection
{
	public class Cols :NameObjectCollectionBase
	{
		public virtual object Item(string key)//索引
		{
			return this.BaseGet(key);
		}

		public object Item(int index)
		{
			return this.BaseGet(index);
		}

		/// <summary>
		/// BaseAdd accepts a duplicate key; a lookup by key then returns the first entry with it.
		/// </summary>
		public void Add(string key,object value)
		{
			this.BaseAdd(key,value);
		}

		public void Remove(string key)
		{
			this.BaseRemove(key);
		}

		public void Remove(int index)
		{
			this.BaseRemoveAt(index);
		}

		public void Clear()
		{
			this.BaseClear();
		}
	}
}
