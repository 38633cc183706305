/*
 * Wraps native iOS in-app purchase calls for Lua and keeps at most one order in flight. Buy checks
 * availability and rejects a new order while the static orderId is non-empty. It then persists the
 * direct-purchase id and order id under the ios_order config key and requests product info. Native
 * code answers through the private string callbacks, which buy the product, hand the receipt
 * tokens to Lua, or clear the order on failure. OnPaymentServerComplete ends the cycle, and
 * OnRestoreTransaction rebuilds the order state from the persisted key when an interrupted
 * transaction resumes.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[SLua.CustomLuaClass]
public class IPAWraper : MonoBehaviour {

	public delegate void CallBack(String s);

	[DllImport("__Internal")]
	static extern void InitIAPManager();

	[DllImport("__Internal")]
	static extern bool IsProductAvailable();

	[DllImport("__Internal")]
	static extern void RequstProductInfo(String s);

	[DllImport("__Internal")]
	static extern void BuyProduct(String s);

	public List<string> productInfo = new List<string>();

    /// <summary>
    /// Non-empty means an order is in flight. Buy and SetOrderID refuse while it holds text, and
    /// the completion, failure and invalid-product paths clear it. Being static, it is shared
    /// across instances.
    /// </summary>
    private static StringBuilder orderId = new StringBuilder();

	/// <summary>
	/// Lazily creates one GameObject that survives scene loads and holds the component. Awake then
	/// initializes the native manager once for it.
	/// </summary>
	public static IPAWraper GetInstance() {
		if (_instance == null) {
			GameObject ipaMgr = new GameObject("_IOSPaySDK");
			_instance = ipaMgr.AddComponent<IPAWraper>();
			DontDestroyOnLoad(ipaMgr);
		}
		return _instance;
	}

	static  IPAWraper _instance = null;


	void Awake() {
		TDDebug.Warn("启动内购事务!!!");
		//iOS的接口
		InitIAPManager();
	}

	void IOSToU(String s) {
		Debug.Log("[MsgFrom ios]" + s);
	}

	/// <summary>
	/// Takes a tab-separated list and buys only its last entry; for example, "a" and "b" separated
	/// by a tab buy "b".
	/// </summary>
	void ShowProductList(String s) {
		String [] products = s.Split('\t');
		Debug.Log("[Buy]" + products[products.Length-1]);
		BuyProduct(products[products.Length-1]);
	}


	/// <summary>
	/// Passes the first two tab-separated tokens to Lua together with the stored direct-purchase id
	/// and order id. Both values stay set until OnPaymentServerComplete clears them.
	/// </summary>
	void ProvideContent(String s) {
		String [] tokens = s.Split('\t');
		SLua.LuaFunction func = LuaManager.luaState["IosProvideContent"] as SLua.LuaFunction;
		
		if (func != null) {
			func.call(tokens[0], tokens[1], DirectpPurchase_id, orderId.ToString());
		}
	}

	public static void OnPaymentServerComplete()
	{
        orderId.Remove(0, orderId.Length);
 		DirectpPurchase_id = String.Empty;
 		TDDebug.Log("IOS 交易、发货成功！支付流程结束！ ");
	}

	/// <summary>
	/// Clears orderId so Buy accepts a new order. DirectpPurchase_id stays as it is, and the next
	/// Buy overwrites it.
	/// </summary>
	void OnFailedTransaction(string transactionID)
	{
        orderId.Remove(0, orderId.Length);
		TDDebug.Log("交易失败： " + transactionID);
		SLua.LuaFunction func = LuaManager.luaState["IosFailedTransaction"] as SLua.LuaFunction;
		
		if (func != null) {
			func.call(Lang.str0015);
		}
    }

	void OnInvalidProductID(string invalidProductID)
	{
		TDDebug.Error("无效的交易产品档： " + invalidProductID);
        orderId.Remove(0, orderId.Length);
	}

	void OnRestoreTransaction(string transactionID)
	{	
		TDDebug.Log("IOS交易恢复： " + transactionID);
		TDDebug.Log("直购ID："+DirectpPurchase_id);
        TDDebug.Log("订单号：" + orderId.ToString());
        String transaction = ConfigManager.GetInstance().GetValue("ios_order");
        if (transaction == null || transaction == String.Empty) {
            TDDebug.Error("掉单了, 交易回复失败！！");
            return; 
        }
        // ios_order holds extend and order_id joined by the separator; for example,
        // vip1_zalrefen_A7 restores direct id vip1 and order id A7.
        String [] xx = transaction.Split(new String[]{"_zalrefen_"}, System.StringSplitOptions.None);
        DirectpPurchase_id = xx[0];
        orderId.Remove(0, orderId.Length);
        orderId.Append (xx[1]);
		TDDebug.Log("恢复后直购ID：" + DirectpPurchase_id);
        TDDebug.Log("恢复后订单号：" + orderId.ToString());       
	}

	// Use this for initialization
	void Start () {
		// Lets Lua check for an unfinished payment as soon as the wrapper starts.
		SLua.LuaFunction func = LuaManager.luaState["restore_ios_payment"] as SLua.LuaFunction;
		
		if (func != null) {
			func.call();
		}
	}



	/// <summary>
	/// 购买操作
	/// </summary>
	/// <param name="product">product_id</param>
	/// <returns>支付是否成功</returns>
	public bool Buy(string product, string extend, string order_id)
	{
		if(!IsProductAvailable())
		{
			SLua.LuaFunction startfunc = LuaManager.luaState["game_tips"] as SLua.LuaFunction;
			if (startfunc != null) {
				startfunc.call("In app purchase in not enable!");
			}
			return false;
		}

		// Only one order at a time: a set orderId means the previous transaction has not yet
		// reached completion, failure or invalid-product handling.
		if (orderId.Length != 0) {
			TDDebug.Warn("订单处理中, 请稍候!");
			SLua.LuaFunction func = LuaManager.luaState["game_tips"] as SLua.LuaFunction;		
			if (func != null) {
				func.call(Lang.str0014);
			}
			return false;
		}

        // Persisted before the native request so OnRestoreTransaction can recover both ids if the
        // app stops mid-purchase. A true result only means the request was sent, not that the
        // payment succeeded.
        ConfigManager.GetInstance ().Add ("ios_order", extend + "_zalrefen_" + order_id);

        orderId.Append(order_id);

		RequstProductInfo(product);
		
		DirectpPurchase_id = extend;
		return true;
	}
    
	public void SetOrderID(string order_id)
	{
		if (orderId.Length != 0) {
			TDDebug.Error("设置订单号，必须要确定上一个订单处理完成");
			return;
		} 
		orderId.Append (order_id);
	} 

	private static String DirectpPurchase_id = String.Empty;
}
