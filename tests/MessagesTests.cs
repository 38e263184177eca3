using System.Linq;
using UnityEngine;
using Xunit;

public class MessagesTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void NewsShowByTabAndTheListedOnesAreDeletedAfterAConfirm()
	{
		using (var game = new TestGame()) {
			// The start shows 2 unread news. Opening the news panel clears the badge and asks for
			// type 0.
			Assert.Contains("newsNotification: 2", game.Do(Start));
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypeNews");
			Assert.Equal("0", game.Sent("MUtils/get_news").Parameters["news_type"]);
			Assert.DoesNotContain("newsNotification", screen);
			Assert.Contains("title: Properties", screen);
			Assert.Contains("newsTextLabel: BigTony attacked you and lost.", screen);
			// The third tab asks for news type 2. Deleting its listed news waits for the confirm
			// popup.
			game.Do("call GeneralTopMenuButton#3.ButtonClicked", "call NewsPanel.DeleteAllListedNewsButtonPushed");
			Assert.Equal("2", game.Sent("MUtils/get_news").Parameters["news_type"]);
			Assert.Null(game.Sent("MUtils/delete_news_type"));
			game.Do("call ConfirmPopup.OKClicked");
			// The delete names the type by a word, not by the tab's number.
			Assert.Equal("fight", game.Sent("MUtils/delete_news_type").Parameters["news_type"]);
		}
	}

	[Fact]
	public void NoNewsShowsTheLabel()
	{
		using (var game = new TestGame(("MUtils.get_news", "null"))) {
			Assert.Contains("label: No news", game.Do(Start, "call PanelsManager.ShowPanel PanelTypeNews"));
		}
	}

	[Fact]
	public void TickedConversationsAreDeleted()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeConversations");
			Assert.Contains("nickname: Maria", screen);
			// a page press keeps the page menu as it is
			Component page2 = game.host.Find("GeneralTopMenuButton#2");
			game.Do("call GeneralTopMenuButton#2.ButtonClicked");
			Assert.Equal("2", game.Sent("MPMSystem/list_chats_unity").Parameters["pages"]);
			Assert.True(page2 != null);
			// Delete stays disabled until a conversation is ticked.
			Assert.False(game.Active<ConversationsPanel>().deleteButton.isEnabled);
			game.Do("type TableViewCell_ConversationsList#1.checkbox true", "type TableViewCell_ConversationsList#2.checkbox true", "call ConversationsPanel.DeleteButtonPushed");
			GameServer.Request delete = game.Sent("MPMSystem/delete_conversation_all");
			// The ticked partners' ids are joined by commas. The sender is the player's own id, 5.
			Assert.Equal("12,31", delete.Parameters["receiver_users_ids"]);
			Assert.Equal("5", delete.Parameters["sender_users_id"]);
		}
	}

	[Fact]
	public void AConversationPollsAndSends()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeConversations", "call TableViewCell_ConversationsList.ShowConversationDetails");
			Assert.Equal("12", game.Sent("MPMSystem/list_chat_4users").Parameters["users_id2"]);
			Assert.Contains("text: 2024-05-01\n  messageTextLabel: Got the goods?\n  playerNameLabel: BigTony\n  messageTextLabel: Tomorrow.\n  playerNameLabel: Tony\n  text: 2024-05-02", screen);
			// After 5 seconds the open conversation polls with the time of its newest message.
			game.Do("wait 5");
			Assert.Equal("21:05:00", game.Sent("MPMSystem/chat_4users_new_msgs").Parameters["last_msg_time"]);
			screen = game.Do("type ConversationDetailsPopup.messageTextField Meet at nine", "call ConversationDetailsPopup.SendButtonPushed \"Meet at nine\"");
			Assert.Equal("Meet at nine", game.Sent("MPMSystem/send_chat").Parameters["chat_txt"]);
			Assert.Equal("12", game.Sent("MPMSystem/send_chat").Parameters["receiver_users_id"]);
			Assert.Contains("playerNameLabel: BigTony\n  text: 2024-05-03\n  messageTextLabel: Meet at nine\n  playerNameLabel: Tony\n", screen);
			// Two more polls must not add the sent message a second time. Split gives one more
			// piece than there are matches, so 2 means it shows once.
			screen = game.Do("wait 5", "wait 5");
			Assert.Equal("09:15:00", game.Sent("MPMSystem/chat_4users_new_msgs").Parameters["last_msg_time"]);
			Assert.Equal(2, screen.Split("Meet at nine").Length);
		}
	}

	[Fact]
	public void AConversationWhoseFirstMessageHasNoDateOpens()
	{
		// The first message has no sent_date. It must show with no date line before it, and the
		// date line comes before the dated message.
		using (var game = new TestGame(("MPMSystem.list_chat_4users", "{\"list\": [{\"sender_users_id\": \"{users_id2}\", \"chat_txt\": \"Old one\"}, {\"sender_users_id\": \"{users_id1}\", \"chat_txt\": \"Tomorrow.\", \"sent_date\": \"2024-05-01\"}]}"))) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeConversations", "call TableViewCell_ConversationsList.ShowConversationDetails");
			Assert.Contains("[popup ConversationDetailsPopup]\n  messageTextLabel: Old one\n  playerNameLabel: BigTony\n  text: 2024-05-01\n  messageTextLabel: Tomorrow.\n", screen);
		}
	}

	[Fact]
	public void LiveChatPostsAndEachMessageShowsOnce()
	{
		using (var game = new TestGame()) {
			// Two 4-second polls follow the post. last_msg carries the newest message's timestamp.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeLiveChat", "call LiveChatPanel.SendMsgPressed \"hi all\"", "wait 4", "wait 4");
			Assert.Equal("hi all", game.Sent("MChat/post_message_global").Parameters["chat_txt"]);
			Assert.Equal("2024-05-02 21:00:00", game.Sent("MChat/get_global_chat").Parameters["last_msg"]);
			Assert.Contains("titleText: BigTony\n  subTitleText: Anyone selling weed downtown?\n  postTime: 21:00\n  titleText: Tony\n  subTitleText: hi all\n", screen + "\n");
			Assert.Equal(2, screen.Split("weed downtown").Length);

			// polling goes on after a reply with no new messages, and leaves a player who scrolled up where he reads
			int polls = game.host.server.Requests.Count(r => r.Event == "get_global_chat");
			game.Do("type LiveChatPanel.tableScrollBar 0.5", "wait 4");
			Assert.True(game.host.server.Requests.Count(r => r.Event == "get_global_chat") > polls);
			Assert.Equal(0.5f, game.Active<LiveChatPanel>().tableScrollBar.value);

			// The third tab is the crew chat, which posts and polls through its own events.
			screen = game.Do("call GeneralTopMenuButton#3.ButtonClicked", "call LiveChatPanel.SendMsgPressed yo", "wait 4", "wait 4");
			Assert.Equal("yo", game.Sent("MChat/post_message_crew").Parameters["chat_txt"]);
			Assert.Equal("2024-05-02 21:00:00", game.Sent("MChat/get_crew_chat").Parameters["last_msg"]);
			Assert.Equal(2, screen.Split("subTitleText: yo").Length);
		}
	}
}
