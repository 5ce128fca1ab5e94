using System;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.Core.Store;
using Assets.Scripts.MainMenu;
using Assets.Scripts.Utils;
using Scenes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SocialStoreTests : CloudTestBase
	{
		[Fact]
		public void FacebookLoginFromTheConnectButtonMergesTheProfileAndLogsOut()
		{
			StartDevice();
			SocialConnectButton connect = null;
			Host.Build(() =>
			{
				connect = Kit.Obj("Facebook", null, typeof(SocialConnectButton)).GetComponent<SocialConnectButton>();
				connect.SocialKind = AuthenticatorKind.FACEBOOK;
				connect.ConnectedText = "L0396";
				connect.ToConnectText = "L0397";
				connect.label = Kit.Button(null, "FacebookButton", "", connect.OnButtonClick).GetComponentInChildren<Text>();
			});
			Host.RunFrames(1);

			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "404");
			Host.Click("FacebookButton");
			Assert.Equal(LangProvider.GetText("L0397"), connect.label.text);

			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "1001");
			Host.Click("FacebookButton");
			Assert.Equal(LangProvider.GetText("L0396"), connect.label.text);
			string identity = Cloud.GetCredentials().GetIdentityId();
			WaitFor(() => Profile(identity).FacebookID == "1001");

			Host.Click("FacebookButton");
			Assert.Equal(LangProvider.GetText("L0397"), connect.label.text);
			Assert.False(FacebookSocialNetwork.Instance.IsLoggedIn());
		}

		[Fact]
		public void AnOpenFacebookSessionLogsTheIdentityInWhenTheAppStarts()
		{
			StartDevice();
			SaveCrystals(42);
			Game.LoginFacebook();
			string identity = Cloud.GetCredentials().GetIdentityId();

			StartDevice("device2");
			Assert.Equal(identity, Cloud.GetCredentials().GetIdentityId());
			Assert.Equal(42u, Crystals);
		}

		[Fact]
		public void InviteAndShareRunOnlyWhenLoggedIn()
		{
			StartDevice();
			// Only the Facebook lines: the login's profile save logs from a pool thread meanwhile.
			Func<string[]> inviteAndShare = () => LogOf(() =>
			{
				Game.SendInvite();
				Game.ShareScore();
			}).Where(line => line.Contains("Facebook")).ToArray();
			Assert.Empty(inviteAndShare());
			Game.LoginFacebook();
			Assert.Equal(new[] { "Convite do Facebook efetuado com sucesso!", "Compartilhamento do score no Facebook efetuado com sucesso!" }, inviteAndShare());
		}

		[Fact]
		public void CrystalsAreCreditedOnlyForAPaidPurchaseOfAKnownPack()
		{
			StartDevice();
			AlroniaStore store = null;
			Host.Build(() =>
			{
				GameObject go = Kit.Obj("AlroniaStore");
				StoreCrystalItemDefinition pack = go.AddComponent<StoreCrystalItemDefinition>();
				pack.SoomlaID = AlroniaStore.CRYSTAL_50_PACK_ID;
				pack.Value = 50;
				store = go.AddComponent<AlroniaStore>();
				store.ItemDefinitions = new[] { pack };
			});
			bool initialized = false;
			store.AddOnInitializedListener(() => initialized = true);
			store.InitializePurchasing();
			Assert.True(initialized);

			store.BuyProductID(AlroniaStore.CRYSTAL_50_PACK_ID);
			Assert.Contains(LangProvider.GetText("L0096"), Host.Texts());
			Assert.Equal(0u, Crystals);

			Assert.Equal(PurchaseProcessingResult.Complete, StoreStandIn.CompletePurchaseForTest(AlroniaStore.CRYSTAL_50_PACK_ID));
			Assert.Equal(50u, Crystals);
			Assert.Contains(string.Format(LangProvider.GetText("L0049"), string.Format(LangProvider.GetText("L0266"), 50)), Host.Texts());

			Assert.Equal(PurchaseProcessingResult.Pending, StoreStandIn.CompletePurchaseForTest("crystal_999"));
			Assert.Equal(50u, Crystals);
			Assert.Contains(LangProvider.GetText("L0095"), Host.Texts());
		}
	}
}
