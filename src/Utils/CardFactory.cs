using System;

using UnityEngine;
using UnityEngine.UI;
using Kernel;
using Kernel.Deck_.Card_;

namespace Assets.Scripts.Utils.ManagerVisual_
{
    /// <summary>
    /// The side of a card that the factory shows.
    /// </summary>
    public enum CardSide
    {
        face
    }

    /// <summary>
    /// Builds a card from the deck data. No prefab ships, so the card is built in code: a GameObject with a
    /// "Title" and a "ManaCost" child, each with a Text, at the factory's scale.
    /// </summary>
    public class CardFactory
    {
        float scale;

        public CardFactory(CardSide side, float scale)
        {
            this.scale = scale;
        }

        public GameObject getCardByCardInfo(Guid deckId, Guid cardId, string name)
        {
            Deck_Card deckCard = ClientMetadata.getDeckByDeckId(deckId).cards[cardId];

            GameObject card = new GameObject(name);
            card.transform.localScale = new Vector3(scale, scale, scale);
            addText(card, "Title", deckCard.getDisplayName());
            addText(card, "ManaCost", deckCard.getPrices());
            return card;
        }

        /// <summary>
        /// The same card with a component T attached, such as its pointer handler.
        /// </summary>
        public GameObject getCardByCardInfo<T>(Guid deckId, Guid cardId, string name) where T : Component
        {
            GameObject card = getCardByCardInfo(deckId, cardId, name);
            card.AddComponent<T>();
            return card;
        }

        void addText(GameObject card, string childName, string text)
        {
            GameObject child = new GameObject(childName);
            child.AddComponent<Text>().text = text;
            child.transform.SetParent(card.transform);
        }
    }
}
