// The forum area in the scene: the forum panel with its topics, threads and posts subpanels, and the posting popups.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// Builds the forum panel with its topics, threads and posts subpanels, and then the two
	/// posting popups.
	/// </summary>
	static partial void AddForum(GameObject panels, GameObject popups)
	{
		GameGeneralForum forum = Add<GameGeneralForum>(panels, "Forum");
		TopMenu(forum.forumTopMenu);

		ForumTopics topics = Add<ForumTopics>(forum.gameObject, "Topics");
		// Each no-data object gets a child label with its own empty text.
		Add<UILabel>(topics.noDataFoundLabelGO, "label").text = "No topics";
		ScrollTable<TableView_ForumTopics>(topics.topicsTableGO, Cell<TableViewCell_ForumTopic>("name", "description"));

		ForumThreads threads = Add<ForumThreads>(forum.gameObject, "Threads");
		TopMenu(threads.pagesScrolableMenu);
		Add<UILabel>(threads.noDataFoundLabelGO, "label").text = "No threads";
		GameObject thread = Cell<TableViewCell_ForumThread>("title", "nickname");
		// Each thread row's delete button gets a "Delete" label.
		Add<UILabel>(thread.GetComponent<TableViewCell_ForumThread>().deleteThreadButton, "label").text = "Delete";
		ScrollTable<TableView_ForumThreads>(threads.threadsTableGO, thread);

		ForumPosts posts = Add<ForumPosts>(forum.gameObject, "Posts");
		TopMenu(posts.pagesScrolableMenu);
		Add<UILabel>(posts.noDataFoundLabelGO, "label").text = "No posts";
		GameObject post = Cell<TableViewCell_ForumPost>("nickname");
		// The post body is shown through the message label keyed "body".
		post.GetComponent<TableViewCell_ForumPost>().messageTextLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "body";
		ScrollTable<TableView_ForumPosts>(posts.postsTableGO, post);

		// Each ID is read from Count before the add, so topics gets "0", threads "1" and posts
		// "2".
		forum.subpanesGOList = new List<GameGeneralForum.SubpanelObject>();
		foreach (Component sub in new Component[] { topics, threads, posts })
			forum.subpanesGOList.Add(new GameGeneralForum.SubpanelObject { subpanelWidgetGO = sub.gameObject, subpanelID = forum.subpanesGOList.Count.ToString() });

		ForumPostThreadPopup newThread = Add<ForumPostThreadPopup>(popups, "ForumPostThreadPopup");
		ForumPostMessagePopup reply = Add<ForumPostMessagePopup>(popups, "ForumPostMessagePopup");
		// Each input gets a child "text" label, and its change calls TextFieldValueModified on the
		// GeneralPopup of the field's direct parent, so each field must sit directly under its
		// popup's object.
		foreach (UIInput field in new[] { newThread.titleTextField, newThread.messageTextField, reply.messageTextField }) {
			Add<UILabel>(field.gameObject, "text");
			field.onChange.Add(new EventDelegate(field.transform.parent.GetComponent<GeneralPopup>(), "TextFieldValueModified"));
		}
	}
}
