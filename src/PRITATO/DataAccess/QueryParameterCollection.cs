using System;
using System.Collections.Generic;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// SQL参数集合，Add(参数名, 值)，参数名对应语句中的@name
	/// </summary>
	public class QueryParameterCollection : Dictionary<string, object>
	{
	}
}
