/*
 * Checks the Facebook login, invites and shares, and the crystal store against the cloud test
 * setup, which starts devices and reads saved profiles back. Each login click takes its account
 * from the GAME_FACEBOOK_ACCOUNT environment variable, set just before the click.
 */
using System;
using System.Linq;
using Assets.Scripts.Core;
using Assets.Scripts.Core.Social;
using Assets.Scripts.Core.Store;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
	public class SocialStoreTests : CloudTestBase
	{
		[Fact]
		public void FacebookLoginFromTheSettingsButtonMergesTheProfileAndLogsOut()
		{
			MenuTestBase.StartMenu();
			Host.Click("SettingsButton");

			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "404");
			Host.Click("FacebookButton");
			// With account 404 the click ends on the L0397 text, the same text the logout at the
			// end of the test shows.
			Assert.Contains(LangProvider.GetText("L0397"), Host.Texts());

			Environment.SetEnvironmentVariable("GAME_FACEBOOK_ACCOUNT", "1001");
			Host.Click("FacebookButton");
			Assert.Contains(LangProvider.GetText("L0396"), Host.Texts());
			string identity = Cloud.GetCredentials().GetIdentityId();
			// The profile save happens asynchronously, so the test waits until the cloud profile
			// carries the new id.
			WaitFor(() => Profile(identity).FacebookID == "1001");

			Host.Click("FacebookButton");
			Assert.Contains(LangProvider.GetText("L0397"), Host.Texts());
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
			// A second device with its own id picks up the same identity and the 42 crystals saved
			// from the first.
			Assert.Equal(identity, Cloud.GetCredentials().GetIdentityId());
			Assert.Equal(42u, Crystals);
		}

		[Fact]
		public void InviteAndShareRunOnlyWhenLoggedIn()
		{
			StartDevice();
			// Only the lines of the invite and the share: the login's profile save logs from a pool thread meanwhile.
			Func<string[]> inviteAndShare = () => LogOf(() =>
			{
				Game.SendInvite();
				Game.ShareScore();
			}).Where(line => line.Contains("efetuado")).ToArray();
			// Before login, neither the invite nor the share logs a line containing "efetuado".
			Assert.Empty(inviteAndShare());
			Game.LoginFacebook();
			Assert.Equal(new[] { "Convite do Facebook efetuado com sucesso!", "Compartilhamento do score no Facebook efetuado com sucesso!" }, inviteAndShare());
		}

		[Fact]
		public void APackRowIsDeclinedAndOnlyAPaidPurchaseOfAKnownPackCredits()
		{
			MenuTestBase.StartMenu();
			Host.Click("CrystalStoreButton");
			Host.Click(LangProvider.GetText("L0325"));
			// Clicking the L0325 row brings up the L0096 text and credits nothing.
			Assert.Contains(LangProvider.GetText("L0096"), Host.Texts());
			Assert.Equal(0u, Crystals);

			Assert.Equal(PurchaseProcessingResult.Complete, StoreStandIn.CompletePurchaseForTest(AlroniaStore.CRYSTAL_50_PACK_ID));
			Assert.Equal(50u, Crystals);
			// A completed purchase of the 50 pack adds 50 crystals, while an unknown product id
			// stays Pending and adds none.
			Assert.Equal(PurchaseProcessingResult.Pending, StoreStandIn.CompletePurchaseForTest("crystal_999"));
			Assert.Equal(50u, Crystals);
		}
	}
}
