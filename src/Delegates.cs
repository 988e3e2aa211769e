namespace LogicEngine
{
	/// <summary>
	/// Represents the method that executed by script.
	/// </summary>
	public delegate void DAction();
	/// <exclude></exclude>	
	public delegate void DAction<in T1>(T1 arg1);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2>(T1 arg1, T2 arg2);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3, in T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3, in T4, in T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3, in T4, in T5, in T6>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3, in T4, in T5, in T6, in T7>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7);
	/// <exclude></exclude>
	public delegate void DAction<in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8);
	/// <exclude></exclude>
	public delegate void DCBAction<in T1, in T2, in T3>(T1 sender, T2 oldValue, T3 newValue);
	/// <exclude></exclude>
	public delegate TResult DFunc<out TResult>();
	/// <exclude></exclude>
	public delegate TResult DFunc<in T, out TResult>(T arg);
	/// <exclude></exclude>
	public delegate TResult DFunc<in T1, in T2, out TResult>(T1 arg1, T2 arg2);
	/// <exclude></exclude>
	public delegate TResult DFunc<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
	/// <exclude></exclude>
	public delegate TResult DFunc<in T1, in T2, in T3, in T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}
