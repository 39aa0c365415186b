/*
 * SqlServer is the only member, and both DatabaseProperty and DataAccessUtil use it as their
 * default.
 */
using System;

namespace PRITATO.DataAccess
{
	/// <summary>
	/// 数据提供者，名称即DbProviderFactories中注册的invariant名称
	/// </summary>
	public enum DataProvider
	{
		SqlServer
	}
}
