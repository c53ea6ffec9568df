/// <summary>
/// 事件回调
/// </summary>
/// <param name="param">参数</param>
public delegate void EventCallBack( string param );
/// <summary>
/// 延时调用
/// </summary>
public delegate void InvokeCallBack( string param );
/// <summary>
/// ScrollView滑动条事件（SV以及子类用以监听滑动条事件）
/// </summary>
public delegate void OnScrollValueChangedCallBack( float value );
