namespace Speech
{
	/// <summary>
	/// 检测录音是否正常的回调委托
	/// <para>参数：fileName 录制文件全路径；</para>
	/// <para>返回值error表示检测录音结果正误，0表示检测录音正常，其他表示异常；</para>
	/// <para>errCode为error返回0以外的值时，用以描述具体错误类型，参见《录音比对接口规范.doc》。</para>
	/// </summary>
	/// <param name="fileName">录制文件全路径</param>
	/// <param name="errCode">错误类型,参见《录音比对接口规范.doc》</param>
	/// <returns>检测录音结果正误,0 正常 其他不正常</returns>
	public delegate int CheckRecHandler(string fileName, out int errCode);
}
