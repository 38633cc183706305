/*
 * Drives IPAWraper from Lua while the iOS store reports it is unavailable, and plays the plug-in's
 * replies by sending messages to the wrapper's "_IOSPaySDK" object. The constructor boots Lua,
 * keeps the "ios_order" config value and defines Lua globals that record each callback into table
 * r. Dispose clears any order still in flight and writes the kept config value back. Each provided
 * entry is its callback arguments joined by commas, so an empty argument shows as two adjacent
 * commas.
 */
using SLua;
using UnityEngine;
using Xunit;

// IPAWraper called from Lua, with the iOS store stand-in (unavailable); the plug-in's answers come as UnitySendMessage to "_IOSPaySDK".
public class IosPurchaseTests : TestEnv
{
	readonly string savedOrder;

	public IosPurchaseTests()
	{
		LuaTest.Boot();
		// The tests overwrite "ios_order", so the starting value is kept here for Dispose.
		savedOrder = ConfigManager.GetInstance().GetValue("ios_order");
		LuaTest.Run(@"
r = { tips = {}, provided = {} }
function game_tips(t) r.tips[#r.tips + 1] = t end
function restore_ios_payment() r.restore = true end
function IosProvideContent(...) r.provided[#r.provided + 1] = table.concat({...}, ',') end
function IosFailedTransaction(m) r.failed = m end
ipa = IPAWraper.GetInstance()");
	}

	public override void Dispose()
	{
		// Clears the pending order id so the next test starts with none.
		IPAWraper.OnPaymentServerComplete();
		ConfigManager.GetInstance().Add("ios_order", savedOrder);
		base.Dispose();
	}

	static LuaTable R { get { return (LuaTable)LuaTest.Get("r"); } }
	static string Provided(int i) { return (string)((LuaTable)R["provided"])[i]; }

	// As the plug-in's UnitySendMessage: the wrapper's object gets the message.
	static void Store(string method, string payload) { GameObject.Find("_IOSPaySDK").SendMessage(method, payload); }

	[Fact]
	public void BuyIsRefusedWhileTheStoreIsUnavailableAndCallbacksReachLua()
	{
		// Buy is refused (false, with a tip) and leaves "ios_order" untouched, while
		// SetOrderID('B8') still attaches to the next delivered transaction.
		LuaTest.Run(@"
r.name = ipa.gameObject.name
r.same = IPAWraper.GetInstance() == ipa
r.buy = ipa:Buy('p1', 'vip1', 'A7')
r.order = ConfigManager.GetInstance():GetValue('ios_order')
ipa:SetOrderID('B8')");
		Frames(1);
		Store("ShowProductList", "p0\tp1");
		Store("ProvideContent", "receipt\ttx1");
		// After the server completes, the order id is released: tx2 comes out as "receipt,tx2,,"
		// with no order.
		LuaTest.Run("IPAWraper.OnPaymentServerComplete()");
		Store("ProvideContent", "receipt\ttx2");
		var r = R;
		// The ShowProductList message is what sets r.restore, through restore_ios_payment.
		Assert.Equal(("_IOSPaySDK", true, false, true), (r["name"], r["same"], r["buy"], r["restore"]));
		Assert.Equal("In app purchase in not enable!", ((LuaTable)r["tips"])[1]);
		Assert.Equal(savedOrder, r["order"]);
		// The fields are receipt, transaction, product (empty here) and order id.
		Assert.Equal("receipt,tx1,,B8", Provided(1));
		Assert.Equal("receipt,tx2,,", Provided(2));
	}

	[Fact]
	public void OneOrderAtATimeUntilItFailsOrIsInvalid()
	{
		// B2 is ignored while A1 is in flight; OnFailedTransaction and OnInvalidProductID each
		// release the order, so C3 and then D4 are accepted.
		LuaTest.Run("ipa:SetOrderID('A1') ipa:SetOrderID('B2')");
		Store("ProvideContent", "receipt\ttx1");
		Store("OnFailedTransaction", "tx1");
		LuaTest.Run("ipa:SetOrderID('C3')");
		Store("ProvideContent", "receipt\ttx2");
		Store("OnInvalidProductID", "p9");
		LuaTest.Run("ipa:SetOrderID('D4')");
		Store("ProvideContent", "receipt\ttx3");
		Assert.Equal("receipt,tx1,,A1", Provided(1));
		Assert.Equal(Lang.str0015, R["failed"]);
		Assert.Equal("receipt,tx2,,C3", Provided(2));
		Assert.Equal("receipt,tx3,,D4", Provided(3));
	}

	[Fact]
	public void RestoreRebuildsTheOrderFromConfig()
	{
		// With an empty saved order, the restore delivers empty product and order fields.
		LuaTest.Run("ConfigManager.GetInstance():Add('ios_order', '')");
		Store("OnRestoreTransaction", "tx0");
		Store("ProvideContent", "receipt\ttx0");
		// From 'vip2_zalrefen_C3' the restore yields product vip2 and order C3, as the assertion
		// shows.
		LuaTest.Run("ConfigManager.GetInstance():Add('ios_order', 'vip2_zalrefen_C3')");
		Store("OnRestoreTransaction", "tx1");
		Store("ProvideContent", "receipt\ttx1");
		Assert.Equal("receipt,tx0,,", Provided(1));
		Assert.Equal("receipt,tx1,vip2,C3", Provided(2));
	}

	[Fact]
	public void RestoreOfTheOrderInFlightKeepsOneOrderId()
	{
		// The same order is in flight and also restored twice, yet the single delivery still
		// carries A7 once.
		LuaTest.Run("ConfigManager.GetInstance():Add('ios_order', 'vip1_zalrefen_A7') ipa:SetOrderID('A7')");
		Store("OnRestoreTransaction", "tx1");
		Store("OnRestoreTransaction", "tx1");
		Store("ProvideContent", "receipt\ttx1");
		Assert.Equal("receipt,tx1,vip1,A7", Provided(1));
	}
}
