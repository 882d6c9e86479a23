/*
 * Runs the bestiary scene, where the player browses the plant and undead decks card by card.
 * BestiaryRoot passes its scene references, grouped by view name, to the static BestiaryManager.
 * The manager keeps the selected deck id and a BestiaryViewDistributor, and every later call uses
 * both. The deck buttons and the filter field call into the manager, which clears and redraws the
 * card list. A click on a listed card reaches the manager through Bestiary_ClickCard_BEHAVIOR and
 * fills the info side. BestiaryManager.createObj has to run before any other manager method,
 * because each of them reads VIEW.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scenes.Bestiary.BestiaryManager_;


namespace Assets.Scenes.Bestiary
{

    /// <summary>
    /// Scene entry point. Its public fields are set in the Inspector and are only passed on to the
    /// manager; this class draws nothing itself.
    /// </summary>
    public class BestiaryRoot : MonoBehaviour
    {
        public GameObject cardListContent;
        public GameObject cardPreview;
        public GameObject cardDescription;

        public GameObject plantButton;
        public GameObject undeadButton;

        public GameObject filterInputField;


        void Awake()
        {
            // Outer keys name a view and inner keys name a reference. BestiaryViewDistributor and
            // the renders look these up by the exact strings, so a renamed key leaves that
            // reference null.
            Dictionary<string, Dictionary<string, GameObject>> components = new Dictionary<string, Dictionary<string, GameObject>>();
            Dictionary<string, GameObject> CardListRender_repo = new Dictionary<string, GameObject>();
            CardListRender_repo.Add("cardListContent", cardListContent);
            components.Add("CardListRender", CardListRender_repo);

            Dictionary<string, GameObject> CardInfoRender_repo = new Dictionary<string, GameObject>();
            CardInfoRender_repo.Add("cardPreview", cardPreview);
            CardInfoRender_repo.Add("cardDescription", cardDescription);
            components.Add("CardInfoRender", CardInfoRender_repo);

            // Builds the views and draws the plants deck at once, so the list is filled when the
            // scene opens.
            BestiaryManager.createObj(components);


            // Each edit of the field filters the cards already drawn; nothing is rebuilt.
            filterInputField.GetComponent<InputField>().onValueChanged.AddListener(delegate { onFilterCards(); });
        }

        void onFilterCards()
        {            
            BestiaryManager.filterCardList(filterInputField.GetComponent<InputField>().text);
        }

        public void onClickPlantButton()
        {
            // The button's GameObject name is passed as the deck name, so it must be "plants" for
            // the deck to change. Any other name redraws the deck that is already selected.
            BestiaryManager.changeDeckToList(plantButton.name);

            // Both buttons are set to white first, so only the pressed one keeps the highlight
            // colour set next.
            plantButton.GetComponent<Image>().color = Color.white;
            undeadButton.GetComponent<Image>().color = Color.white;

            plantButton.GetComponent<Image>().color = new Color32(240, 185, 55, 255);

            // Empties the filter field so text typed for the previous deck no longer applies once
            // the other deck is listed.
            filterInputField.GetComponent<InputField>().text = "";
        }

        public void onClickUndeadButton()
        {
            // Works like the plant button, but here the name must be "undead".
            BestiaryManager.changeDeckToList(undeadButton.name);

            plantButton.GetComponent<Image>().color = Color.white;
            undeadButton.GetComponent<Image>().color = Color.white;

            undeadButton.GetComponent<Image>().color = new Color32(240, 185, 55, 255);

            filterInputField.GetComponent<InputField>().text = "";
        }


        public void onClickBackButton()
        {
            SceneManager.LoadScene("Scenes/MainMenu/MainMenu");

        }
    }
}

namespace Assets.Scenes.Bestiary.BestiaryManager_
{ 
    using System;
    using System.Collections.Generic;

    using Assets.Scenes.Bestiary.BestiaryManager_.VIEW;
    using Kernel;



    /// <summary>
    /// Keeps the scene's state in static fields, so it outlives BestiaryRoot and is rebuilt only
    /// when createObj runs again.
    /// </summary>
    internal static class BestiaryManager
    {
        static BestiaryViewDistributor VIEW;


        /// <summary>
        /// The deck whose cards are listed. showInfoByCardId also reads it, so a clicked card is
        /// looked up in the deck that is listed.
        /// </summary>
        public static Guid selectedDeckId;
        public static void createObj(Dictionary<string, Dictionary<string, GameObject>> components)
        {
            VIEW = new BestiaryViewDistributor(components);

            selectedDeckId = ClientMetadata.plantsGuid;
            changeDeckToList("plants");
        }

        public static void showInfoByCardId(string cardId)
        {
            // Clearing first destroys the previous preview, so only one enlarged card is kept
            // under cardPreview.
            VIEW.cardInfoRender.clear();

            // Parses the clicked card's GameObject name. If the name is not Guid text, the
            // constructor throws FormatException after the info side has already been cleared.
            Guid id = new Guid(cardId);

            VIEW.cardInfoRender.fillInfoSide(selectedDeckId, id);
        }

        /// <summary>
        /// Switches the listed deck and redraws it from scratch. For example, "undead" selects
        /// undeadGuid, destroys the current tiles and the preview, then creates one tile per card
        /// of the undead deck.
        /// </summary>
        public static void changeDeckToList(string deckName)
        {
            // A null name returns before anything is cleared, so the current list stays as it is.
            if (deckName == null) return;

            if (deckName == "plants") selectedDeckId = ClientMetadata.plantsGuid;
            if (deckName == "undead") selectedDeckId = ClientMetadata.undeadGuid;

            // The list is cleared before drawing so tiles from the previous deck don't pile up.
            // The info side is emptied too, because its card came from the old deck.
            VIEW.cardListRender.clear();
            VIEW.cardInfoRender.clear();

            VIEW.cardListRender.render(selectedDeckId);
        }

        public static void filterCardList(string text)
        {
            VIEW.cardListRender.filterList(text);
        }
    }
}


namespace Assets.Scenes.Bestiary.BestiaryManager_.VIEW
{
    using System;
    using System.Collections.Generic;

    using UnityEngine.EventSystems;
    using Kernel;
    using Assets.Scripts.Utils.ManagerVisual_;

    /// <summary>
    /// Holder of the bestiary's two views. A missing group passes null to that view's constructor.
    /// </summary>
    public class BestiaryViewDistributor
    {
        public CardListRender cardListRender;
        public CardInfoRender cardInfoRender;

        public BestiaryViewDistributor(Dictionary<string, Dictionary<string, GameObject>> components)
        {
            Dictionary<string, GameObject> cardListRender_components = components.ContainsKey("CardListRender") ? components["CardListRender"] : null;
            cardListRender = new CardListRender(cardListRender_components);

            Dictionary<string, GameObject> cardInfoRender_components = components.ContainsKey("CardInfoRender") ? components["CardInfoRender"] : null;
            cardInfoRender = new CardInfoRender(cardInfoRender_components);
        }
    }

    /// <summary>
    /// The list of a deck's cards. Each card's name is its card id in Guid text form.
    /// </summary>
    public class CardListRender
    {
        GameObject cardListContent;
        CardFactory cardFactory;
        List<GameObject> cards = new List<GameObject>();

        public CardListRender(Dictionary<string, GameObject> components)
        {
            if (components == null) return;

            cardListContent = components.ContainsKey("cardListContent") ? components["cardListContent"] : null;
            cardFactory = new CardFactory(CardSide.face, 0.4f);
        }

        /// <summary>
        /// Creates one card per key of the deck's cards and records each in cards, so filterList
        /// and clear can reach them later.
        /// </summary>
        public void render(Guid deckId)
        {
            // Nothing is cleared here. Callers clear first, as changeDeckToList does; otherwise a
            // second call adds a second set of cards.
            foreach (Guid cardId in ClientMetadata.getDeckByDeckId(deckId).cards.Keys)
            {
                GameObject spawned = cardFactory.getCardByCardInfo<Bestiary_ClickCard_BEHAVIOR>(deckId, cardId, cardId.ToString());
                spawned.transform.SetParent(cardListContent.transform);
                cards.Add(spawned);
            }
        }

        /// <summary>
        /// Keeps active the cards whose title contains the text, ignoring case; empty text keeps them all.
        /// </summary>
        public void filterList(string text)
        {
            foreach (GameObject card in cards)
            {
                // Matches against the text shown in the "Title" child, not against the card id
                // held in the name.
                string displayName = card.transform.Find("Title").GetComponent<Text>().text;
                card.SetActive(displayName.Contains(text, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Destroys every listed card and forgets it, so a later filter sees only the cards of the
        /// next render.
        /// </summary>
        public void clear()
        {
            foreach (GameObject card in cards)
                UnityEngine.Object.Destroy(card);

            cards.Clear();
        }
    }

    /// <summary>
    /// The info side: the chosen card enlarged, and its description.
    /// </summary>
    public class CardInfoRender
    {
        GameObject cardPreview;
        GameObject cardDescription;
        GameObject card;
        CardFactory cardFactory;

        public CardInfoRender(Dictionary<string, GameObject> components)
        {
            if (components == null) return;

            cardPreview = components.ContainsKey("cardPreview") ? components["cardPreview"] : null;
            cardDescription = components.ContainsKey("cardDescription") ? components["cardDescription"] : null;
            cardFactory = new CardFactory(CardSide.face, 1f);
        }

        /// <summary>
        /// Creates the full-size copy under cardPreview and sets the description from the same deck
        /// entry. Both look the card up in deckId, so the card id must belong to that deck.
        /// </summary>
        public void fillInfoSide(Guid deckId, Guid cardId)
        {
            card = cardFactory.getCardByCardInfo(deckId, cardId, cardId.ToString());
            card.transform.SetParent(cardPreview.transform);

            cardDescription.GetComponent<Text>().text = ClientMetadata.getDeckByDeckId(deckId).cards[cardId].getDescription();
        }

        public void clear()
        {
            // Skips the destroy when no card has been shown yet. Setting the field to null
            // afterwards stops a later clear from destroying the card again.
            if (card != null) UnityEngine.Object.Destroy(card);
            card = null;

            cardDescription.GetComponent<Text>().text = "";
        }
    }

    /// <summary>
    /// Attached to each card of the list: a click shows that card on the info side.
    /// </summary>
    public class Bestiary_ClickCard_BEHAVIOR : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            // The card's name holds its id, so the manager gets the id without any lookup.
            BestiaryManager.showInfoByCardId(gameObject.name);
        }
    }
}
