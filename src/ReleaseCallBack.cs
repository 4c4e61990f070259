/// <summary>
/// 释放回调: AssetObj calls it once its last reference is released.
/// </summary>
public delegate void ReleaseCallBack();
