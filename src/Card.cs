// A video poker card: its face (suit and rank from the server) or its back; a tap on an open card holds it.
using UnityEngine;

public class Card : MonoBehaviour {

	public UISprite cardSprite;
	public UILabel heldLabel;

	private int type;
	private int number;
	private bool isOpen;
	private bool isSelected;

	public void SetupCard(int type, int number) {
		this.type = type;
		this.number = number;
		Select(false);
	}

	public void ShowCard() {
		isOpen = true;
		cardSprite.spriteName = "card_" + type + "_" + number;
	}

	// Kept cards are already open: they simply show their face again.
	public void FlipCard() {
		ShowCard();
	}

	public void CloseCard() {
		isOpen = false;
		cardSprite.spriteName = "card_back";
		Select(false);
	}

	public bool IsSelected() {
		return isSelected;
	}

	public void OnClick() {
		if (isOpen) {
			Select(!isSelected);
		}
	}

	private void Select(bool selected) {
		isSelected = selected;
		heldLabel.text = selected ? "HELD" : "";
	}
}
