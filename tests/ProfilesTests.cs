/*
 * Checks the own-profile panel, motto editing, avatar upload, and another player's profile with
 * the actions it offers. Vinnie opens player 44's profile, and that request also carries
 * requester_id. The avatar test writes a real PNG to a temporary file and points the
 * NATIVE_GALLERY_PICTURE environment variable at it. Its finally block clears the variable and
 * deletes the file even when an assertion fails. Toggle buttons such as Block and Mentor are
 * pressed twice to check both labels and the undo request.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ProfilesTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";
	/// <summary>
	/// The trailing 44 is the player id passed to ShowPanel.
	/// </summary>
	const string Vinnie = "call PanelsManager.ShowPanel PanelTypeOtherPlayerProfile 44";

	[Fact]
	public void MyProfileShowsMeAndOpensRelatedPanels()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMyProfile");
			Assert.Contains("[panel MyProfile] My Profile", screen);
			Assert.Contains("attDefValueLabel: 120/95", screen);
			Assert.Contains("jailBossLabel: YES", screen);
			Assert.Contains("mottoTextLabel: Street rules", screen);
			Assert.Contains("accoladesLabel: Top Earner x2", screen);
			// The embedded newline and two-space indent require the timer and the name label to be
			// adjacent in the screen dump.
			Assert.Contains("timerLabel: 12:00:00\n  name: Thick skin", screen);
			// myMentorBtn starts disabled for this player.
			Assert.False(game.Active<MyProfilePanel>().myMentorBtn.isEnabled);
			Assert.Contains("[panel Achievements]", game.Do("call MyProfilePanel.AchievementsButtonPushed"));
			Assert.Contains("[panel Inventory]", game.Do("call PanelsManager.ShowPanel PanelTypeMyProfile", "call MyProfilePanel.InventoryButtonPushed"));
		}
	}

	[Fact]
	public void MottoIsSavedAndCutAt100Characters()
	{
		using (var game = new TestGame()) {
			// 95 x's plus a 20-character tail make 115 characters, 15 over the limit.
			string motto = new string('x', 95) + " more than a hundred";
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMyProfile", "call MyProfilePanel.MottoOverlayButtonPushed", "type TextFieldType3Popup.valueTextField \"" + motto + "\"");
			// Typing past the limit shows 0 characters left, not a negative count.
			Assert.Contains("remainingCharsLabel: 0 characters left", screen);
			screen = game.Do("call TextFieldType3Popup.OKClicked");
			// Only the first 100 characters are sent, and the same text is shown.
			Assert.Equal(motto.Substring(0, 100), game.Sent("MUsers/save_motto").Parameters["motto"]);
			Assert.Contains("mottoTextLabel: " + motto.Substring(0, 100), screen);
		}
	}

	[Fact]
	public void AvatarUploadsThePickedPictureAndACancelKeepsIt()
	{
		string picture = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + ".png");
		// A 2×2 texture encoded as PNG is enough to make a real image file.
		File.WriteAllBytes(picture, new Texture2D(2, 2).EncodeToPNG());
		Environment.SetEnvironmentVariable("NATIVE_GALLERY_PICTURE", picture);
		try {
			using (var game = new TestGame()) {
				game.Do(Start, "call PanelsManager.ShowPanel PanelTypeMyProfile", "call MyProfilePanel.AvatarOverlayButtonPushed", "call ConfirmPopup.OKClicked");
				string stored = game.Sent("MUsers/upload_image").Parameters["upload"];
				// avatarURL must end with the stored name sent as the upload parameter.
				Assert.EndsWith(stored, UserManager.instance.avatarURL);
				Assert.Equal(stored, game.Sent("MImages/get_image").Parameters["name"]);
				Assert.True(game.Active<MyProfilePanel>().avatarImageTexture.gameObject.activeSelf);
				// Cleared so the next pick returns no picture; the avatar URL must stay as it was.
				Environment.SetEnvironmentVariable("NATIVE_GALLERY_PICTURE", null);
				game.Do("call MyProfilePanel.AvatarOverlayButtonPushed", "call ConfirmPopup.OKClicked");
				Assert.EndsWith(stored, UserManager.instance.avatarURL);
			}
		} finally {
			// Cleared again in finally so a failure cannot leave the variable set for later tests.
			Environment.SetEnvironmentVariable("NATIVE_GALLERY_PICTURE", null);
			File.Delete(picture);
		}
	}

	[Fact]
	public void AnotherPlayersProfileAndFullAvatar()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Vinnie);
			var sent = game.Sent("MUsers/list_basic_info_unity").Parameters;
			// The target id 44 is sent together with requester_id 5.
			Assert.Equal(("44", "5"), (sent["id"], sent["requester_id"]));
			Assert.Contains("[panel OtherPlayerProfile] Player Profile", screen);
			// These labels must appear consecutively and in this order.
			Assert.Contains("heatStatusLabel: Medium\n  fightsValueLabel: 31/40\n  jailFightsValueLabel: 2/3\n  onlineOfflineStatusLabel: Online\n  crew_name: Dock Boys", screen);
			Assert.Contains("accoladesLabel: Top Fighter x3, Top Earner x1", screen);
			Assert.Contains("[popup FullAvatarPopup]", game.Do("call OtherPlayerProfilePanel.ShowFullAvatarButtonPushed"));
			Assert.Equal("44", game.Sent("MUtils/load_full_avatar").Parameters["avatar_users_id"]);
			// The full avatar is checked through its texture height of 800.
			Assert.Equal(800, game.Active<FullAvatarPopup>().imageTexture.height);
		}
	}

	[Fact]
	public void ActingOnAPlayerSendsTheRequestAndShowsTheOutcome()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Vinnie, "call OtherPlayerProfilePanel.OnAttackPressed");
			Assert.Equal("44", game.Sent("MUsers/attack_player_new").Parameters["player_def_id"]);
			Assert.Contains("wonLostMoneyLabel: $2,450", screen);
			// The $2,450 label is drawn in green.
			Assert.Equal(Color.green, game.Active<FightResultPopup>().wonLostMoneyLabel.color);
			screen = game.Do("call FightResultPopup.HidePopup", "call OtherPlayerProfilePanel.OnAddFriendPressed", "call OtherPlayerProfilePanel.OnAddFoePressed");
			// Both buttons end disabled after one press each.
			Assert.Contains("[disabled] addFoeButton, addFriendButton,", screen);
			// Block toggles: the first press shows Unblock, and the second shows Block again and
			// sends unblock.
			Assert.Contains("label: Unblock", game.Do("call OtherPlayerProfilePanel.OnBlockPressed"));
			Assert.Contains("label: Block", game.Do("call OtherPlayerProfilePanel.OnBlockPressed"));
			Assert.NotNull(game.Sent("MPMBlock/unblock"));
			// The mentor button toggles the same way, and the second press sends delete_mentor for
			// 44.
			Assert.Contains("label: Fire Mentor", game.Do("call OtherPlayerProfilePanel.OnAddMentorPressed"));
			Assert.Contains("label: Add Mentor", game.Do("call OtherPlayerProfilePanel.OnAddMentorPressed"));
			Assert.Equal("44", game.Sent("MUserMentor/delete_mentor").Parameters["mentor_id"]);
			screen = game.Do("call OtherPlayerProfilePanel.OnSendMoneyPressed", "type TextFieldPopup.mainTextField 500", "call TextFieldPopup.OKClicked");
			Assert.Equal("500", game.Sent("MUsers/send_money_to_user").Parameters["amount"]);
			Assert.Contains("textLbl: You sent $500 to Vinnie.", screen);
			screen = game.Do("call SimplePopup.OKClicked", "call OtherPlayerProfilePanel.OnSendDiamondsPressed", "type TextFieldPopup.mainTextField lots", "call TextFieldPopup.OKClicked");
			// Non-numeric text is rejected with a message, and send_cp_to_user is never sent.
			Assert.Contains("textLbl: Invalid cash value.", screen);
			Assert.Null(game.Sent("MUsers/send_cp_to_user"));
			screen = game.Do("call SimplePopup.OKClicked", "call OtherPlayerProfilePanel.OnVotePressed");
			Assert.Contains("Vote for Vinnie as Top Dog?", screen);
			Assert.Contains("Your vote for Vinnie was counted.", game.Do("call ConfirmPopup.OKClicked"));
		}
	}

	[Fact]
	public void TheirHoodsBlocksAndBling()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Vinnie, "call OtherPlayerProfilePanel.OnHoodsBlocksPressed");
			// Viewing the hoods shows a $1,000 cost and sends nothing until paid.
			Assert.Contains("costs $1,000. Pay?", screen);
			Assert.Null(game.Sent("MWarsHoodsBlocks/user_hoods_other"));
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("44", game.Sent("MWarsHoodsBlocks/user_hoods_other").Parameters["other_users_id"]);
			Assert.Contains("[panel HoodsBlocks] Hoods/Blocks\n  title: Hoods\n  title: Blocks\n  subTitleText: Little Havana [2/4]", screen);
			Assert.Contains("subTitleText: Calle Ocho [3/1] - Little Havana", game.Do("call GeneralTopMenuButton#2.ButtonClicked"));
			// Vinnie is run again to return to the profile before opening Bling.
			screen = game.Do(Vinnie, "call OtherPlayerProfilePanel.OnViewBlingPressed");
			Assert.Equal("44", game.Sent("MBling_Unity/user_blings").Parameters["other_users_id"]);
			Assert.Contains("panelTitleLabel: Vinnie Blings\n  blingOwnLabel: Gold watch\n  blingOwnLabel: Lowrider\n  blingOwnLabel: Beach house", screen);
		}
	}
}
