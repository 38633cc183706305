/*
 * Returns fixed UI messages in five languages, chosen by the static index lang; the SLua attribute
 * exposes the class to Lua scripts. Each getter rewrites all five slots of the shared text array
 * and then returns the slot at lang. The array therefore only holds the strings of the most
 * recently read property, so callers should keep the returned string rather than read the array.
 */
using System;
using UnityEngine;

[SLua.CustomLuaClass]
public static class Lang {

	/// <summary>
	/// Enum values double as array indexes; COUNT is not a language and only sizes the text array.
	/// </summary>
	public enum langType{
		CN = 0,
		TW = 1,
		EN = 2,
		KR = 3,
		JP = 4,
		COUNT = 5,
	}
	
	/// <summary>
	/// Stored as an int rather than the enum, so it must stay between 0 and 4; with 5 (COUNT) or a
	/// negative value every getter throws IndexOutOfRangeException. The default JP gives index 4.
	/// </summary>
	public static int lang = (int)Lang.langType.JP;
	/// <summary>
	/// Scratch storage shared by every getter and overwritten on each read, so no slot keeps a
	/// value between reads.
	/// </summary>
	static string[] text = new string[(int)Lang.langType.COUNT];

	public static string str0001
	{
		get {
			// Slot order follows langType: 0 CN, 1 TW, 2 EN, 3 KR, 4 JP.
			text[0] = "阴阳师, 连接服务器失败, 请确保的网络连接正常!"; 
			text[1] = "神主，連接伺服器失敗，請確保您的網路連接暢通!";
			text[2] = "Master, server connection failed. Please check your connection.";
			text[3] = "업데이트 실패, 재시도 해주세요.";
			text[4] = "陰陽師、サーバー接続に失敗しました。正常なネット接続を確保してください！";
			return text[lang];
		}
	}

	public static string str0002	{
		get {
			text[0] = "客户端版本过低，请重新下载!";
			text[1] = "客戶端版本過低，請重新下載!";
			text[2] = "Obsolete game version. Please download from official store.";
			text[3] = "현재 업데이트 검사 중.";
			text[4] = "ユーザー端末のバージョンが低いので、もう一度ダウンロードして下さい。";
			return text[lang];
		}
	}
	
	public static string str0003	{
		get {
			text[0] = "网络无法连接,请检查网络后重试!"; 
			text[1] = "網路無法連接,請檢查網路后重試!";
			text[2] = "Connection failed. Please check network and try again.";
			text[3] = "게임 접속 실패, 잠시 후 재시도 해주세요.";
			text[4] = "ネットが接続されていません。ネットワークを確認の上、もう一度お試し下さい！";
			return text[lang];
		}
	}
	
	public static string str0004	{
		get {
			text[0] = "请求验证版本错误!" ; 
			text[1] = "請求驗證版本錯誤!";
			text[2] = "Version verification error.";
			text[3] = "연결 에러.";
			text[4] = "バージョンエラーの検証をお願いします";
			return text[lang];
		}
	}
	
	public static string str0005	{
		get {
			text[0] = "请求下载列表错误!" ; 
			text[1] = "請求下載列表錯誤!";
			text[2] = "Request download list error.";
			text[3] = "목록 불러오기 실패, 잠시 후 재시도 해주세요.";
			text[4] = "ダウンロードエラーの一覧を下さい";
			return text[lang];
		}
	}
	
	public static string str0006	{
		get {
			text[0] = "网络不好 重启试试!"; 
			text[1] = "網路不好 重啓試試!";
			text[2] = "No Network. Please restart the game.";
			text[3] = "인터넷 연결 에러, 인터넷 연결 상태를 확인하세요.";
			text[4] = "ネット接続ができません。もう一度お試し下さい";
			return text[lang];
		}
	}
	
	public static string str0007	{
		get {
			text[0] = "资源下载中..."; 
			text[1] = "資源下載中...";
			text[2] = "Downloading...";
			text[3] = "리소스 다운 중...";
			text[4] = "リソースをダウンロードしています";
			return text[lang];
		}
	}
	
	public static string str0008	{
		get {
			text[0] = "资源加载中..."; 
			text[1] = "資源加載中...";
			text[2] = "Loading...";
			text[3] = "리소시 로딩 중...";
			text[4] = "読み込み中(データ通信は発生しません)";
			return text[lang];
		}
	}
	  
	public static string str0009	{
		get {
			text[0] = "正在进入...";
			text[1] = "正在進入...";
			text[2] = "Entering...";
			text[3] = "로딩 중...";
			text[4] = "現在ログインしています";
			return text[lang];
		}
	}
	
	/// <summary>
	/// A format string for string.Format with placeholders {0}, {1} and {2}. The JP text also uses
	/// {3}, so when lang is 4 the caller must pass at least four arguments or string.Format throws
	/// FormatException.
	/// </summary>
	public static string str0010	{
		get {
			text[0] = "正在更新资源 {0}% ({1}/{2})"; 
			text[1] = "正在更新資源 {0}% ({1}/{2})";
			text[2] = "Updating resources {0}% ({1}/{2})";
			text[3] = "업데이트 중 {0}% ({1}/{2})";
			text[4] = "合計:{3} {0}% ({1}/{2})"; 
			return text[lang];
		}
	}
	
	/// <summary>
	/// Takes a size in megabytes as {0}; str0012 is the same prompt in kilobytes, so the caller
	/// picks one by the unit of its number. The JP text contains \n line breaks.
	/// </summary>
	public static string str0011	{
		get {
			text[0] = "游戏有:{0}MB更新，建议在WIFI环境下载!"; 
			text[1] = "遊戲有:{0}MB更新，推薦在WIFI環境下載!";
			text[2] = "{0}mb update available. Please download with wifi connection.";
			text[3] = "{0}MB크기의 업데이트가 필요합니다. ";
			text[4] = "必要データを検出しました。\nダウンロードしてよろしいですか？\n(データ容量: {0}MB)"; 
			return text[lang];
		}
	}
	
	public static string str0012	{
		get {
			text[0] = "游戏有:{0}KB更新，建议在WIFI环境下载!"; 
			text[1] = "遊戲有:{0}KB更新，推薦在WIFI環境下載!";
			text[2] = "{0}kb update available. Please download with wifi connection.";
			text[3] = "{0}KB크기의 업데이트가 필요합니다. ";
			text[4] = "必要データを検出しました。\nダウンロードしてよろしいですか？\n(データ容量: {0}KB)"; 
			return text[lang];
		}
	}
	
	public static string str0013	{
		get {
			text[0] = "确定";
			text[1] = "確定";
			text[2] = "OK";
			text[3] = "확인";
			text[4] = "確定";
			return text[lang];
		}
	}
	
	public static string str0014	{
		get {
			text[0] = "订单处理中，请稍候! ";
			text[1] = "訂單處理中，請稍候! ";
			text[2] = "Payment is Processing!";
			text[3] = "주문 처리 중  잠시 기다려주세요 !";
			text[4] = "お支払い処理中。しばらくお待ちください。";
			return text[lang];
		}
	}
	
	public static string str0015	{
		get {
			text[0] = "iOS交易失败! ";
			text[1] = "iOS交易失敗! ";
			text[2] = "iOS Payment failed!";
			text[3] = "iOS 결제실패!";
			text[4] = "購入失敗!";
			return text[lang];
		}
	}
	
	public static string str0016	{
		get {
			text[0] = "提示"; 
			text[1] = "提示";
			text[2] = "Attention";
			text[3] = "Attention";
			text[4] = "通知"; 
			return text[lang];
		}
	}
	  
	/// <summary>
	/// Takes the same three placeholders as str0010, but the JP text drops the label and keeps only
	/// the numbers.
	/// </summary>
	public static string str0017	{
		get {
			text[0] = "正在加载资源 {0}% ({1}/{2})"; 
			text[1] = "正在加載資源 {0}% ({1}/{2})";
			text[2] = "Loading resources {0}% ({1}/{2})";
			text[3] = "업데이트 중 {0}% ({1}/{2})";
			text[4] = "{0}% ({1}/{2})"; 
			return text[lang];
		}
	}
	
	/// <summary>
	/// Plain string with no placeholders, used as is.
	/// </summary>
	public static string str0018
	{
		get
		{
			text[0] = "取消";
			text[1] = "取消";
			text[2] = "cancel";
			text[3] = "취소";
			text[4] = "取消";
			return text[lang];
		}
	}
}
