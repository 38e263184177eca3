/*
 * Drives the forum in a scripted TestGame session: topic lists by forum kind, paged thread lists,
 * posting threads and replies, and deleting threads in a crew forum. Opening a list sends a
 * request for its kind or page. Sent returns the most recent request for a path, so later page
 * requests replace earlier ones in the checks.
 */
using Xunit;

public class ForumTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void TheForumOpensOnItsKindOfTopics()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeForum 0");
			Assert.NotNull(game.Sent("MDiscussion/get_general_topics"));
			Assert.Contains("title: Topics\n  name: General talk", screen);
			// Kinds 3 and 4 load the capos' and the moderators' topics instead of the general
			// ones.
			game.Do("call PanelsManager.ShowPanel PanelTypeForum 3");
			Assert.NotNull(game.Sent("MDiscussion/get_topics_4capos"));
			game.Do("call PanelsManager.ShowPanel PanelTypeForum 4");
			Assert.NotNull(game.Sent("MDiscussion/get_topics_4mod"));
		}
	}

	[Fact]
	public void ThreadsComeByPageAndANewOneIsPosted()
	{
		using (var game = new TestGame()) {
			// Row 2 opens topic 2 at page 1 and shows its threads under the topic's title.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeForum 0", "call TableViewCell_ForumTopic#2.CellClicked");
			GameServer.Request list = game.Sent("MDiscussion/get_threads_4topics_with_pages_new");
			Assert.Equal(("2", "1"), (list.Parameters["topics_id"], list.Parameters["pages"]));
			Assert.Contains("title: Trading", screen);
			Assert.Contains("title: Best hood to grow in?", screen);
			// Tab 4 asks for page 2 of the same topic.
			game.Do("call GeneralTopMenuButton#4.ButtonClicked");
			Assert.Equal("2", game.Sent("MDiscussion/get_threads_4topics_with_pages_new").Parameters["pages"]);

			// Post stays disabled with only a title and becomes enabled once a message is typed as
			// well.
			game.Do("call ForumThreads.PostThreadButtonPushed", "type ForumPostThreadPopup.titleTextField Selling glocks");
			Assert.False(game.Active<ForumPostThreadPopup>().postButton.isEnabled);
			game.Do("type ForumPostThreadPopup.messageTextField Cheap, DM me");
			Assert.True(game.Active<ForumPostThreadPopup>().postButton.isEnabled);
			// Posting sends the title, the body and the current topic id, and the new thread
			// appears in the reloaded list.
			screen = game.Do("call ForumPostThreadPopup.PostButtonPushed");
			GameServer.Request post = game.Sent("MDiscussion/post_thread");
			Assert.Equal(("Selling glocks", "Cheap, DM me", "2"), (post.Parameters["title"], post.Parameters["body"], post.Parameters["topics_id"]));
			Assert.Contains("title: Selling glocks", screen);
		}
	}

	[Fact]
	public void CrewThreadsCanBeDeletedByItsLeaders()
	{
		using (var game = new TestGame()) {
			// Forming a crew makes the player a member, and My Crew's button 3 opens the topics of
			// crew 7.
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeCrewJoinOrForm 0", "type FormACrewWidget.crewNameTextField Docks", "call FormACrewWidget.FormCrewButtonPushed");
			string screen = game.Do("call MyCrew.ButtonClicked 3");
			Assert.Equal("7", game.Sent("MDiscussion/get_topics_4crew").Parameters["crew_id"]);
			screen = game.Do("call TableViewCell_ForumTopic.CellClicked");
			// Thread rows in the crew forum offer Delete, and deleting row 2 sends thread id 302
			// once the confirm popup is accepted.
			Assert.Contains("label: Delete", screen);
			game.Do("call TableViewCell_ForumThread#2.DeleteThreadButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("302", game.Sent("MDiscussion/delete_thread").Parameters["threads_id"]);

			// not in the general forum
			Assert.DoesNotContain("label: Delete", game.Do("call PanelsManager.ShowPanel PanelTypeForum 0", "call TableViewCell_ForumTopic.CellClicked"));
		}
	}

	[Fact]
	public void AReplyShowsOnTheLastPageInTheForumFont()
	{
		using (var game = new TestGame()) {
			// Opening the first topic and then the first thread loads thread 301, whose posts are
			// drawn at font size 14.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeForum 0", "call TableViewCell_ForumTopic.CellClicked", "call TableViewCell_ForumThread.CellClicked");
			Assert.Equal("301", game.Sent("MDiscussion/get_posts_4thread_with_pages_new").Parameters["threads_id"]);
			Assert.Contains("messageTextLabel: Uptown, the cops never come.", screen);
			Assert.Equal(14, game.Active<TableViewCell_ForumPost>().messageTextLabel.fontSize);
			// After a reply is posted, the posts reload at page 2, the last page, where the reply
			// shows under the poster's name.
			screen = game.Do("call ForumPosts.PostMessageButtonPushed", "type ForumPostMessagePopup.messageTextField Count me in", "call ForumPostMessagePopup.PostButtonPushed");
			Assert.Equal(("Count me in", "301"), (game.Sent("MDiscussion/post_reply").Parameters["body"], game.Sent("MDiscussion/post_reply").Parameters["threads_id"]));
			Assert.Equal("2", game.Sent("MDiscussion/get_posts_4thread_with_pages_new").Parameters["pages"]);
			Assert.Contains("messageTextLabel: Page 2: Count me in\n  nickname: Tony", screen);
		}
	}
}
