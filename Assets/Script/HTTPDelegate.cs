using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP请求回來的错误
/// </summary>
public delegate void EventHandlerOnError(string error);

/// <summary>
/// 当下载了一个资源回来的回调方法
/// </summary>
/// <param name="bytes"></param>
public delegate void EventHandlerHTTPBytes(byte[] bytes);

/// <summary>
/// 当下载了一个字符串回来的回调方法
/// </summary>
/// <param name="text">字符串</param>
/// <param name="responseHeaders">返回来的头</param>
public delegate void EventHandlerHTTPString(string text, Dictionary<string, string> responseHeaders);

/// <summary>
/// 当下载了一张贴图回来的回调方法
/// </summary>
/// <param name="texture"></param>
public delegate void EventHandlerHTTPTextrue(Texture2D texture);

/// <summary>
/// 当下载了一个AssetsBundle的回来的回调方法
/// </summary>
/// <param name="assetBundle"></param>
public delegate void EventHandlerHTTPAssetBundle(AssetBundle assetBundle);
