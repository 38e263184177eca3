// The messages area in the scene: news, the conversations list and a conversation's popup, and live chat.
using UnityEngine;

public static partial class Scene
{
	static partial void AddMessages(GameObject panels, GameObject popups)
	{
		NewsPanel news = Add<NewsPanel>(panels, "News");
		TopMenu(news.topMenu);
		// The label is a child named "label" under the empty-state object that Fill made.
		Add<UILabel>(news.noNewsAvailableLabel, "label").text = "No news";
		GameObject withProfile = Cell<TableViewCell_NewsWithProfile>(), noProfile = Cell<TableViewCell_NewsNoProfile>();
		// Both prefabs are read through TableViewCell_NewsNoProfile, so the with-profile row's
		// component must be found as that type. Its text label then shows the reply's "text"
		// field.
		foreach (GameObject cell in new[] { withProfile, noProfile })
			cell.GetComponent<TableViewCell_NewsNoProfile>().newsTextLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "text";
		ScrollTable<TableView_NewsTable>(news.newsTable, withProfile, noProfile);

		// conversations: a row's checkbox marks it for deletion
		ConversationsPanel conversations = Add<ConversationsPanel>(panels, "Conversations");
		TopMenu(conversations.pagesScrolableMenu);
		Add<UILabel>(conversations.noDataAvailableGO, "label").text = "No conversations";
		GameObject convCell = Cell<TableViewCell_ConversationsList>("nickname", "last_msg");
		// The "checkbox" toggle is a child of the row prefab. Ticking it calls CheckboxSelected on
		// that row's own cell component and passes the toggle.
		Ticks(convCell.GetComponent<TableViewCell_ConversationsList>(), "CheckboxSelected", Add<UIToggle>(convCell, "checkbox"));
		ScrollTable<TableView_ConversationsList>(conversations.conversationsListTableGO, convCell);

		ConversationDetailsPopup details = Add<ConversationDetailsPopup>(popups, "ConversationDetailsPopup");
		// The popup is given the conversations panel directly.
		details.conversationsPanel = conversations;
		GameObject message = Cell<TableViewCell_ConvDetailsMessage>();
		message.GetComponent<TableViewCell_ConvDetailsMessage>().messageTextLabel.gameObject.AddComponent<GeneralLabel>().serverKey = "chat_txt";
		// The table gets two prefabs: a header row showing "text", and the message row whose label
		// shows "chat_txt".
		ScrollTable<TableView_ConversationDetails>(details.conversationDetailsTable, Cell<TableViewCell_ConvDetailsHeader>("text"), message);
		details.messageTextField.gameObject.AddComponent<UIButton>();
		Add<UILabel>(details.messageTextField.gameObject, "text");
		// Each edit calls TextFieldValueChanged with the UIInput itself as the argument, not with
		// its text.
		details.messageTextField.onChange.Add(new EventDelegate(details, "TextFieldValueChanged") { parameters = new object[] { details.messageTextField } });

		// live chat: moving its scroll bar tells the panel whether the player reads older messages
		LiveChatPanel chat = Add<LiveChatPanel>(panels, "LiveChat");
		TopMenu(chat.TopMenu);
		// The scroll bar's change calls TableScrolled with no arguments.
		chat.tableScrollBar.onChange.Add(new EventDelegate(chat, "TableScrolled"));
		// Because the table is a GeneralTableWithArray, ScrollTable also gives it a UIScrollView
		// on its own object.
		ScrollTable<GeneralTableWithArray>(chat.gameObject, Cell<TableViewCell_LiveChat>());
	}
}
