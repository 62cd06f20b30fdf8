/// <summary>
/// 0参回调
/// </summary>
public delegate void CallBack();
/// <summary>
/// 1参回调
/// </summary>
/// <typeparam name="T"></typeparam>
/// <param name="arg"></param>
public delegate void CallBack<T>(T arg);
/// <summary>
/// 2参回调
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
public delegate void CallBack<T, X>(T arg1, X arg2);
/// <summary>
/// 3参回调
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
public delegate void CallBack<T, X, Y>(T arg1, X arg2, Y arg3);
/// <summary>
/// 4参回调
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <typeparam name="Z"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
/// <param name="arg4"></param>
public delegate void CallBack<T, X, Y, Z>(T arg1, X arg2, Y arg3, Z arg4);
/// <summary>
/// 5参回调
/// </summary>
/// <typeparam name="T"></typeparam>
/// <typeparam name="X"></typeparam>
/// <typeparam name="Y"></typeparam>
/// <typeparam name="Z"></typeparam>
/// <typeparam name="W"></typeparam>
/// <param name="arg1"></param>
/// <param name="arg2"></param>
/// <param name="arg3"></param>
/// <param name="arg4"></param>
/// <param name="arg5"></param>
public delegate void CallBack<T, X, Y, Z, W>(T arg1, X arg2, Y arg3, Z arg4, W arg5);
