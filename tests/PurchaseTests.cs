/*
 * Checks the gate before a pack downloads. A pack with an empty product id passes at once. An
 * unpaid one fails and records its id as the pack being bought. A redeemed code or a paid billing
 * result lets it through and marks it as saved.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PurchaseTests {

	public PurchaseTests() {
		// The engine's state is static, so every test starts from a reset.
		Engine.Reset();
	}

	[Fact]
	public void A_free_or_purchased_pack_may_download_and_an_unpaid_one_may_not() {
		Assert.True(PurchasementController.MakePurchasement(1, string.Empty));

		Assert.False(PurchasementController.MakePurchasement(2, "pack2_product"));
		Assert.Equal(2, GameController.currentlypurchasingpackid);
		Assert.False(PurchasementController.CheckPurchasementSaveState(2));

		GameController.RedeemCode(new[] { "pack2" });
		Assert.True(PurchasementController.CheckPurchasementSaveState(2));
		Assert.True(PurchasementController.MakePurchasement(2, "pack2_product"));

		Billing.paid = true;
		Assert.True(PurchasementController.MakePurchasement(3, "pack3_product"));
		Assert.True(PurchasementController.CheckPurchasementSaveState(3));
	}
}
