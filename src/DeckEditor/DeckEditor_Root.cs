/*
 * Runs the deck editor scene: it pages through the undead deck's cards, lists the player's decks
 * and builds a new deck one card at a time. DeckEditor_Root packs its serialized scene references
 * into named groups and hands them to the static DeckEditor_Manager. Its createObj builds a
 * DeckEditor_ViewDistributor of five views and a deck configurator, then draws the deck list and
 * the first page of cards. The card behaviour reads the manager's static isEditDeckMode to decide
 * what a click or hover does. In edit mode each added or removed card first changes the
 * configurator's static newDeck counts; the view then redraws the tiles, the price chart and the
 * card counter. switchToEditDeckMode must run before any add or remove, since it creates newDeck.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Assets.Scenes.DeckEditor.DeckEditor_Manager_;

namespace Assets.Scenes.DeckEditor
{
    /// <summary>
    /// Scene entry point. The fields are private and serialized, so only the scene sets them; Awake
    /// passes them on and they are not used again.
    /// </summary>
    public class DeckEditor_Root : MonoBehaviour
    {
        [SerializeField] private GameObject decksContent;
        [SerializeField] private GameObject decksTemplate;
        [SerializeField] private GameObject cardsContent;
        [SerializeField] private GameObject pageText;
        [SerializeField] private GameObject leftPageButton;
        [SerializeField] private GameObject rightPageButton;

        [SerializeField] private GameObject popUpMoreInfoCard;
        [SerializeField] private GameObject cardСontainer;
        [SerializeField] private GameObject card;

        [SerializeField] private GameObject selectCardPanel;
        [SerializeField] private GameObject selectDeckPanel;
        [SerializeField] private GameObject viewCardDeckPanel;

        [SerializeField] private GameObject cardTemplate;
        [SerializeField] private GameObject cardContentTile;
        [SerializeField] private GameObject countCards;

        [SerializeField] private GameObject infographicFirst;
        [SerializeField] private GameObject infographicSecond;
        [SerializeField] private GameObject infographicThird;
        [SerializeField] private GameObject infographicFourth;
        [SerializeField] private GameObject infographicFifth;
        [SerializeField] private GameObject infographicSixth;
        [SerializeField] private GameObject infographicSeventh;

        void Awake()
        {
            // The group keys and inner keys must match the strings that DeckEditor_ViewDistributor
            // and each view look up. A mismatch gives no error here; it just leaves that reference
            // null.
            Dictionary<string, Dictionary<string, GameObject>> prefabRepository = new Dictionary<string, Dictionary<string, GameObject>>();

            Dictionary<string, GameObject> decks_repo = new Dictionary<string, GameObject>();
            decks_repo.Add("decksParent", decksContent);
            decks_repo.Add("decksDeckTemplate", decksTemplate);
            prefabRepository.Add("decks", decks_repo);

            Dictionary<string, GameObject> cards_repo = new Dictionary<string, GameObject>();
            cards_repo.Add("cardsParent", cardsContent);
            cards_repo.Add("pageText", pageText);
            cards_repo.Add("leftPageButton", leftPageButton);
            cards_repo.Add("rightPageButton", rightPageButton);
            prefabRepository.Add("cards", cards_repo);

            Dictionary<string, GameObject> moreInfoCard_repo = new Dictionary<string, GameObject>();
            moreInfoCard_repo.Add("popUpMoreInfoCard", popUpMoreInfoCard);
            // The field keeps the name that the scene stores, spelt with a Cyrillic С.
            moreInfoCard_repo.Add("cardContainer", cardСontainer);
            moreInfoCard_repo.Add("card", card);
            moreInfoCard_repo.Add("selectCardPanel", selectCardPanel);
            prefabRepository.Add("moreInfoCard", moreInfoCard_repo);

            Dictionary<string, GameObject> canvasElements = new Dictionary<string, GameObject>();
            canvasElements.Add("selectDeckPanel", selectDeckPanel);
            canvasElements.Add("viewCardDeckPanel", viewCardDeckPanel);
            prefabRepository.Add("canvasElements", canvasElements);

            Dictionary<string, GameObject> deckCards_repo = new Dictionary<string, GameObject>();
            deckCards_repo.Add("cardTemplate", cardTemplate);
            deckCards_repo.Add("cardContentTile", cardContentTile);
            deckCards_repo.Add("countCards", countCards);
            // DeckEditor_DeckCards maps these seven bars, first to seventh, to the keys "1" to
            // "7".
            deckCards_repo.Add("infographicFirst", infographicFirst);
            deckCards_repo.Add("infographicSecond", infographicSecond);
            deckCards_repo.Add("infographicThird", infographicThird);
            deckCards_repo.Add("infographicFourth", infographicFourth);
            deckCards_repo.Add("infographicFifth", infographicFifth);
            deckCards_repo.Add("infographicSixth", infographicSixth);
            deckCards_repo.Add("infographicSeventh", infographicSeventh);
            prefabRepository.Add("deckCards", deckCards_repo);
            

            // Builds every view and draws the deck list and the first page of cards straight away.
            DeckEditor_Manager.createObj(prefabRepository);
        }
    }

    namespace DeckEditor_Manager_
    {
        using Assets.Scenes.DeckEditor.DeckEditor_Manager_.VIEW;
        using UnityEngine.SceneManagement;
        using Kernel.Deck_;
        using Kernel;

        /// <summary>
        /// Static hub for the scene. The views, the configurator and the edit-mode flag are shared
        /// with every card behaviour, and createObj replaces them each time it runs.
        /// </summary>
        public static class DeckEditor_Manager
        {
            /// <summary>
            /// DeckEditor_ClickCard_BEHAVIOR reads this on every click, enter and exit. It decides
            /// whether a card opens the pop-up or is added to the new deck.
            /// </summary>
            public static bool isEditDeckMode;
            private static DeckEditor_ViewDistributor VIEW;
            private static DeckEditor_Manager_DeckConfigurator deckConfigurator;

            public static void createObj(Dictionary<string, Dictionary<string, GameObject>> prefabRepository)
            {
                // Resets the mode, since a static flag keeps its value when the scene is loaded
                // again.
                isEditDeckMode = false;
                VIEW = new DeckEditor_ViewDistributor(prefabRepository);
                deckConfigurator = new DeckEditor_Manager_DeckConfigurator();

                VIEW.decks.render(ClientMetadata.userInfo.decks.value);

                // The card browser always lists the undead deck. start is 0 on a new view, so this
                // draws page 1.
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);
                VIEW.cards.render(userDeck);
            }

            /// <summary>
            /// Moves one page forward: start grows by distance, for example from 0 to 10, and
            /// render draws page 2. start is not checked here; it stays in range because render
            /// hides the right button on the last page.
            /// </summary>
            public static void renderRight()
            {
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);
                VIEW.cards.start += VIEW.cards.distance;
                VIEW.cards.render(userDeck);
            }

            /// <summary>
            /// Mirror of renderRight. The left button is hidden while start is 0, which keeps the
            /// interface from pushing start below zero.
            /// </summary>
            public static void renderLeft()
            {
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);
                VIEW.cards.start -= VIEW.cards.distance;
                VIEW.cards.render(userDeck);
            }

            /// <summary>
            /// Order matters. start() replaces newDeck with an empty dictionary and clear() then
            /// empties the tiles, counter and chart, so the data and the view both begin at zero.
            /// Only after that do the panels swap.
            /// </summary>
            public static void switchToEditDeckMode()
            {
                isEditDeckMode = true;
                deckConfigurator.start();
                VIEW.deckCards.clear();
                VIEW.canvasElements.editDeckMode();
            }

            /// <summary>
            /// newDeck is left as it is; only the flag and the panels change.
            /// </summary>
            public static void selectDeckMode()
            {
                isEditDeckMode = false;
                VIEW.canvasElements.selectDeckMode();
            }

            /// <summary>
            /// The count is updated first, so the redraw that follows already shows the new
            /// quantity on cardId's tile.
            /// </summary>
            public static void addCardDeck(Guid cardId)
            {
                deckConfigurator.addOne(cardId);
                VIEW.deckCards.renderCardDeck(DeckEditor_Manager_DeckConfigurator.newDeck, cardId);
            }

            public static void removeCardDeck(Guid cardId)
            {
                // The count is lowered first. If it reaches zero the key is gone, and the redraw
                // drops that card's tile.
                deckConfigurator.removeOne(cardId);
                VIEW.deckCards.removeCardDeck(DeckEditor_Manager_DeckConfigurator.newDeck, cardId);
            }

            public static void createWindowMoreInfoCard(Guid cardId)
            {
                VIEW.moreInfoCard.createWindowMoreInfoCard(cardId);
            }

            public static void createTemporaryMoreInfoCard(Guid cardId)
            {
                // Used on hover in edit mode; destroyMoreInfoCard removes the card again on exit.
                VIEW.moreInfoCard.createTemporaryMoreInfoCard(cardId);
            }

            public static void destroyMoreInfoCard()
            {
                VIEW.moreInfoCard.destroyMoreInfoCard();
            }

            public static void onClickBackButton()
            {
                SceneManager.LoadScene("Scenes/MainMenu/MainMenu");

            }
        }

        /// <summary>
        /// Holds the deck being built as a count per card id. newDeck is static, so the manager's
        /// view calls read it through the class, not through the instance.
        /// </summary>
        internal class DeckEditor_Manager_DeckConfigurator
        {
            public static Dictionary<System.Guid, int> newDeck;

            public void start()
            {
                // Drops any earlier counts. start must run before addOne or removeOne, which both
                // read newDeck.
                newDeck = new Dictionary<System.Guid, int>();
            }

            public void addOne(System.Guid cardId)
            {
                // A new card id enters at 0 so the increment below gives it 1; adding the same id
                // three times leaves 3.
                if (!newDeck.ContainsKey(cardId)) newDeck.Add(cardId, 0);

                newDeck[cardId]++;
            }

            public void removeOne(System.Guid cardId)
            {
                if (newDeck.ContainsKey(cardId))
                {
                    // For example, a count of 1 drops to 0 and the key is removed, so the
                    // dictionary never keeps an entry at zero. An id that is not present changes
                    // nothing.
                    newDeck[cardId]--;

                    if (newDeck[cardId] == 0) newDeck.Remove(cardId);
                }
            }
        }
    }

    namespace DeckEditor_Manager_.VIEW
    {
        using System;
        using System.Collections.Generic;
        using System.Linq;
        using UnityEngine.UI;
        using UnityEngine.EventSystems;
        using Kernel;
        using Kernel.Deck_;
        using Kernel.Deck_.Card_;
        using Assets.Scripts.Utils.ManagerVisual_;

        /// <summary>
        /// Holds one instance of each view. Each view gets the group stored under its key in Awake,
        /// or null when that key is missing.
        /// </summary>
        public class DeckEditor_ViewDistributor : MonoBehaviour
        {
            public DeckEditor_Decks decks;
            public DeckEditor_Cards cards; 
            public DeckEditor_MoreInfoCard moreInfoCard;
            public DeckEditor_CanvasElements canvasElements;
            public DeckEditor_DeckCards deckCards;

            public DeckEditor_ViewDistributor(Dictionary<string, Dictionary<string, GameObject>> prefabRepository)
            {
                Dictionary<string, GameObject> decks_prefabs = prefabRepository.ContainsKey("decks") ? prefabRepository["decks"] : null;
                decks = new DeckEditor_Decks(decks_prefabs);

                Dictionary<string, GameObject> cards_prefabs = prefabRepository.ContainsKey("cards") ? prefabRepository["cards"] : null;
                cards = new DeckEditor_Cards(cards_prefabs);

                Dictionary<string, GameObject> moreInfoCard_prefabs = prefabRepository.ContainsKey("moreInfoCard") ? prefabRepository["moreInfoCard"] : null;
                moreInfoCard = new DeckEditor_MoreInfoCard(moreInfoCard_prefabs);

                Dictionary<string, GameObject> canvasElements_prefabs = prefabRepository.ContainsKey("canvasElements") ? prefabRepository["canvasElements"] : null;
                canvasElements = new DeckEditor_CanvasElements(canvasElements_prefabs);

                Dictionary<string, GameObject> deckCards_prefabs = prefabRepository.ContainsKey("deckCards") ? prefabRepository["deckCards"] : null;
                deckCards = new DeckEditor_DeckCards(deckCards_prefabs);
            }
        }

        /// <summary>
        /// The card browser. It shows distance cards at a time from the deck passed to render, with
        /// a page label and page buttons.
        /// </summary>
        public class DeckEditor_Cards
        {
            CardFactory cardFactory;

            /// <summary>
            /// Page size. start is the index of the first card on the page; renderRight and
            /// renderLeft move it in steps of distance, so it stays a multiple of 10.
            /// </summary>
            public int distance = 10;
            public int start;
            int finish;
            GameObject parent;
            GameObject pageText;
            GameObject leftPageButton;
            GameObject rightPageButton;
            List<Guid> cards;
            List<GameObject> cardTiles;

            public DeckEditor_Cards(Dictionary<string, GameObject> prefabs)
            {
                if (prefabs == null) return;

                parent = prefabs.ContainsKey("cardsParent") ? prefabs["cardsParent"] : null;
                pageText = prefabs.ContainsKey("pageText") ? prefabs["pageText"] : null;
                leftPageButton = prefabs.ContainsKey("leftPageButton") ? prefabs["leftPageButton"] : null;
                rightPageButton = prefabs.ContainsKey("rightPageButton") ? prefabs["rightPageButton"] : null;

                cardFactory = new CardFactory(CardSide.face, 0.4f);
                cards = new List<Guid>();
            }

            public void render(Kernel.Deck_.Deck deck)
            {
                // Destroys the previous page's tiles before creating the new ones.
                removeAll();

                cardTiles = new List<GameObject>();

                // The keys are read again on each render, and the page order follows the order of
                // those keys.
                cards = deck.cards.Keys.ToList<Guid>();

                // Rounded up: 25 cards give 3 pages, 20 give 2, 0 give 1.
                int countPage = (cards.Count - 1) / distance + 1;
                // Start 20 gives page 3.
                int currentPage = (start == 0) ? 1 : (start / distance + 1);

                renderPageText(currentPage, countPage);
                changeVisibilityButtonPage(countPage, currentPage);

                // For example, 25 cards with start 20 give finish 30, which the next check clamps
                // to 25, so indices 20 to 24 are drawn.
                finish = start + distance;

                if (cards.Count < finish) finish = cards.Count;

                for (int i = start; i < finish; i++)
                {
                    Guid cardId = cards[i];

                    // Each tile is named with its card id, which DeckEditor_ClickCard_BEHAVIOR
                    // parses back.
                    GameObject spawned = cardFactory.getCardByCardInfo<DeckEditor_ClickCard_BEHAVIOR>(deck.info.getDeckId(), cardId, cardId.ToString());

                    spawned.transform.SetParent(parent.transform);

                    cardTiles.Add(spawned);
                }
            }

            void changeVisibilityButtonPage(int countPage, int currentPage)
            {
                // The left button shows on every page but the first, and the right button on every
                // page but the last. With 25 cards, page 1 shows only right, page 2 both, and page
                // 3 only left. With 0 cards countPage is 1, so both stay hidden.
                if (start > 0)
                {
                    leftPageButton.SetActive(true);
                }
                else
                {
                    leftPageButton.SetActive(false);
                }

                if (currentPage < countPage)
                {
                    rightPageButton.SetActive(true);
                }
                else
                {
                    rightPageButton.SetActive(false);
                }
            }

            void renderPageText(int currentPage, int countPage)
            {
                pageText.GetComponent<Text>().text = "Страница " + currentPage + " из " + countPage;
            }

            void removeAll()
            {
                // The list is null before the first render; render then creates a new one.
                if (cardTiles == null) return;

                foreach (GameObject cardTile in cardTiles)
                    UnityEngine.Object.Destroy(cardTile);

                cardTiles.Clear();
            }
        }

        /// <summary>
        /// The panel for the deck being built. It shows one tile per card with its count, a counter
        /// against Constans.cardsCountInDeck, and a seven-bar chart by price. cardsCountInDeck is a
        /// running total that goes up or down by one on each add or remove.
        /// </summary>
        public class DeckEditor_DeckCards
        {
            int cardsCountInDeck;
            GameObject cardTemplate;
            GameObject cardContentTile;
            GameObject countCards;
            GameObject infographicFirst;
            GameObject infographicSecond;
            GameObject infographicThird;
            GameObject infographicFourth;
            GameObject infographicFifth;
            GameObject infographicSixth;
            GameObject infographicSeventh;

            /// <summary>
            /// The chart bars, keyed "1" to "7". Bar "7" also takes every price whose key is not
            /// found.
            /// </summary>
            Dictionary<string, GameObject> infographics;
            List<GameObject> cardTiles;

            public DeckEditor_DeckCards(Dictionary<string, GameObject> prefabs)
            {
                cardTemplate = prefabs.ContainsKey("cardTemplate") ? prefabs["cardTemplate"] : null;
                cardContentTile = prefabs.ContainsKey("cardContentTile") ? prefabs["cardContentTile"] : null;
                countCards = prefabs.ContainsKey("countCards") ? prefabs["countCards"] : null;

                infographicFirst = prefabs.ContainsKey("infographicFirst") ? prefabs["infographicFirst"] : null;
                infographicSecond = prefabs.ContainsKey("infographicSecond") ? prefabs["infographicSecond"] : null;
                infographicThird = prefabs.ContainsKey("infographicThird") ? prefabs["infographicThird"] : null;
                infographicFourth = prefabs.ContainsKey("infographicFourth") ? prefabs["infographicFourth"] : null;
                infographicFifth = prefabs.ContainsKey("infographicFifth") ? prefabs["infographicFifth"] : null;
                infographicSixth = prefabs.ContainsKey("infographicSixth") ? prefabs["infographicSixth"] : null;
                infographicSeventh = prefabs.ContainsKey("infographicSeventh") ? prefabs["infographicSeventh"] : null;

                cardTiles = new List<GameObject>();

                infographics = new Dictionary<string, GameObject>();
                infographics.Add("1", infographicFirst);
                infographics.Add("2", infographicSecond);
                infographics.Add("3", infographicThird);
                infographics.Add("4", infographicFourth);
                infographics.Add("5", infographicFifth);
                infographics.Add("6", infographicSixth);
                infographics.Add("7", infographicSeventh);
            }

            /// <summary>
            /// The tiles are rebuilt from the whole dictionary, but the chart and counter move by
            /// one step only. Their values therefore depend on every add and remove since the last
            /// clear.
            /// </summary>
            public void renderCardDeck(Dictionary<Guid, int> newDeck, Guid cardId)
            {
                renderCardTile(newDeck);

                addManageInfographics(cardId);
                addCardsCount();
            }

            public void removeCardDeck(Dictionary<Guid, int> newDeck, Guid cardId)
            {
                renderCardTile(newDeck);

                removeManageInfographics(cardId);
                removeCardsCount();
            }

            /// <summary>
            /// Empties the list, the count and the chart, for a deck started anew.
            /// </summary>
            public void clear()
            {
                removeAll();

                cardsCountInDeck = 0;
                // The counter starts yellow, below the target; addCardsCount turns it green or
                // red.
                countCards.transform.GetComponent<Text>().text = cardsCountInDeck + "/" + Constans.cardsCountInDeck;
                countCards.transform.GetComponent<Text>().color = Color.yellow;

                foreach (GameObject infographic in infographics.Values)
                {
                    // Each bar needs a "Scale" child with a Slider and a "Count" child with a
                    // Text.
                    infographic.transform.Find("Scale").gameObject.GetComponent<Slider>().value = 0;
                    infographic.transform.Find("Count").gameObject.GetComponent<Text>().text = "0";
                }
            }

            /// <summary>
            /// Each call destroys all tiles and creates one per entry in newDeck, so the quantity
            /// labels come straight from the counts.
            /// </summary>
            void renderCardTile(Dictionary<Guid, int> newDeck)
            {
                removeAll();

                foreach (Guid cardId in newDeck.Keys)
                {
                    // Card data comes from the undead deck, the same deck the browser lists.
                    Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);

                    Deck_Card deckCard = userDeck.cards.ContainsKey(cardId) ? userDeck.cards[cardId] : null;

                    GameObject spawned = getFilledCardTile(deckCard, newDeck[cardId]);
                    spawned.transform.SetParent(cardContentTile.transform);
                    cardTiles.Add(spawned);
                }
            }

            void addManageInfographics(Guid cardId)
            {
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);
                Deck_Card deckCard = userDeck.cards.ContainsKey(cardId) ? userDeck.cards[cardId] : null;

                // The first element of getPrices(), as text, picks the bar: a price starting with
                // "3" goes to bar "3".
                string priceInfo = deckCard.getPrices()[0].ToString();

                // Any key outside "1" to "7", such as "0" or "8", is counted in bar "7".
                if (!infographics.ContainsKey(priceInfo)) priceInfo = "7";

                float value = (infographics.ContainsKey(priceInfo)) ?
                    infographics[priceInfo].transform.Find("Scale").gameObject.GetComponent<Slider>().value :
                    infographics["7"].transform.Find("Scale").gameObject.GetComponent<Slider>().value;

                // The slider value doubles as the count. For example, a bar at 2 goes to 3 and its
                // label shows "3".
                value += 1;

                infographics[priceInfo].transform.Find("Scale").gameObject.GetComponent<Slider>().value = value;
                infographics[priceInfo].transform.Find("Count").gameObject.GetComponent<Text>().text = value.ToString();
            }

            void removeManageInfographics(Guid cardId)
            {
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);
                Deck_Card deckCard = userDeck.cards.ContainsKey(cardId) ? userDeck.cards[cardId] : null;

                // Chooses the bar the same way as addManageInfographics, so removing a card lowers
                // the same bar that adding it raised.
                string priceInfo = deckCard.getPrices()[0].ToString();

                if (!infographics.ContainsKey(priceInfo)) priceInfo = "7";

                float value = (infographics.ContainsKey(priceInfo)) ?
                    infographics[priceInfo].transform.Find("Scale").gameObject.GetComponent<Slider>().value :
                    infographics["7"].transform.Find("Scale").gameObject.GetComponent<Slider>().value;

                value -= 1;

                infographics[priceInfo].transform.Find("Scale").gameObject.GetComponent<Slider>().value = value;
                infographics[priceInfo].transform.Find("Count").gameObject.GetComponent<Text>().text = value.ToString();
            }

            void addCardsCount()
            {
                // With the target at N, reaching N turns the counter green and going past N turns
                // it red. Below N, the colour set earlier stays.
                cardsCountInDeck++;
                countCards.transform.GetComponent<Text>().text = cardsCountInDeck + "/" + Constans.cardsCountInDeck;

                if (cardsCountInDeck == Constans.cardsCountInDeck) countCards.transform.GetComponent<Text>().color = Color.green;

                if (cardsCountInDeck > Constans.cardsCountInDeck) countCards.transform.GetComponent<Text>().color = Color.red;
            }

            void removeCardsCount()
            {
                // Going back under the target brings back yellow; addCardsCount never needs that
                // branch because it only counts up.
                cardsCountInDeck--;
                countCards.transform.GetComponent<Text>().text = cardsCountInDeck + "/" + Constans.cardsCountInDeck;

                if (cardsCountInDeck == Constans.cardsCountInDeck) countCards.transform.GetComponent<Text>().color = Color.green;

                else if (cardsCountInDeck > Constans.cardsCountInDeck) countCards.transform.GetComponent<Text>().color = Color.red;
                else countCards.transform.GetComponent<Text>().color = Color.yellow;
            }

            void removeAll()
            {
                if (cardTiles == null) return;

                foreach (GameObject cardTile in cardTiles)
                    UnityEngine.Object.Destroy(cardTile);

                cardTiles.Clear();
            }

            /// <summary>
            /// Fills a new copy of cardTemplate, which must have "Title", "Count" and "ManaCost"
            /// children with Text components. The tile is named with the card id.
            /// </summary>
            GameObject getFilledCardTile(Deck_Card deckCard, int quantity)
            {
                GameObject spawned = UnityEngine.Object.Instantiate(cardTemplate);
                spawned.name = deckCard.getId().ToString();
                spawned.transform.Find("Title").gameObject.GetComponent<Text>().text = deckCard.getDisplayName();
                spawned.transform.Find("Count").gameObject.GetComponent<Text>().text = quantity.ToString();
                spawned.transform.Find("ManaCost").gameObject.GetComponent<Text>().text = deckCard.getPrices();
                return spawned;
            }
        }       
            
        /// <summary>
        /// The list of the player's decks: one tile per deck, named by deck id, showing the deck's
        /// title and its hero's avatar.
        /// </summary>
        public class DeckEditor_Decks
        {
            GameObject parent;
            GameObject deckTemplate;
            List<GameObject> deckTiles;

            public DeckEditor_Decks(Dictionary<string,GameObject> prefabs)
            {
                if (prefabs == null) return;

                parent = prefabs.ContainsKey("decksParent") ? prefabs["decksParent"] : null;
                deckTemplate = prefabs.ContainsKey("decksDeckTemplate") ? prefabs["decksDeckTemplate"] : null;
            }

            /// <summary>
            /// Tile names are deck-id text, so each is parsed back and compared with deckId; only
            /// the matching tile shows its "Border" child. Before any render there are no tiles, so
            /// nothing changes.
            /// </summary>
            public void setActiveDeck(Guid deckId)
            {
                if (deckTiles == null) return;

                foreach (GameObject deckTile in deckTiles)
                {
                    bool isActive = new Guid(deckTile.name) == deckId;
                    deckTile.transform.Find("Border").gameObject.SetActive(isActive);
                }
            }

            public void render(Dictionary<Guid, Deck> decksByDeckId)
            {
                // Rebuilds from scratch, so drawing twice does not duplicate tiles.
                removeAll();

                deckTiles = new List<GameObject>();

                foreach (Guid decksKey in decksByDeckId.Keys)
                {
                    Deck deckValue = decksByDeckId[decksKey];

                    GameObject spawned = getFilledDeckTemplate(deckValue);
                    spawned.transform.SetParent(parent.transform);
                    deckTiles.Add(spawned);
                }
            }

            GameObject getFilledDeckTemplate(Deck deck)
            {
                GameObject spawned = UnityEngine.Object.Instantiate(deckTemplate);
                spawned.name = deck.info.getDeckId().ToString();
                spawned.transform.Find("Title").gameObject.GetComponent<Text>().text = deck.info.getDisplayName();

                // Looks up the hero's avatar name under Images/CardAvatars in a Resources folder.
                // Resources.Load returns null when nothing is found, which leaves the image
                // without a sprite.
                string resourcesPath = "Images/CardAvatars/" + deck.hero.getAvatar();
                spawned.transform.Find("Avatar").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(resourcesPath);

                return spawned;
            }

            void removeAll()
            {
                if (deckTiles == null) return;

                foreach (GameObject deckTile in deckTiles)
                    UnityEngine.Object.Destroy(deckTile);

                deckTiles.Clear();
            }
        }

        /// <summary>
        /// The enlarged card views: a pop-up window on a click outside edit mode, and a temporary
        /// card over the select panel while hovering in edit mode.
        /// </summary>
        public class DeckEditor_MoreInfoCard : MonoBehaviour
        {
            GameObject popUpMoreInfoCard;
            GameObject cardContainer;
            /// <summary>
            /// Set from the "card" group entry, then overwritten by each card that
            /// createMoreInfoCard creates.
            /// </summary>
            GameObject card;
            GameObject selectCardPanel;
            CardFactory cardFactory;

            public DeckEditor_MoreInfoCard(Dictionary<string, GameObject> prefabs)
            {
                if (prefabs == null) return;

                popUpMoreInfoCard = prefabs.ContainsKey("popUpMoreInfoCard") ? prefabs["popUpMoreInfoCard"] : null;
                cardContainer = prefabs.ContainsKey("cardContainer") ? prefabs["cardContainer"] : null;
                card = prefabs.ContainsKey("card") ? prefabs["card"] : null;
                selectCardPanel = prefabs.ContainsKey("selectCardPanel") ? prefabs["selectCardPanel"] : null;

                cardFactory = new CardFactory(CardSide.face, 0.7f);
            }

            public void createWindowMoreInfoCard(Guid cardId)
            {
                // The pop-up is shown before the card is placed in its container.
                activePopUpMoreInfoCard();
                createInfoCard(cardId);
                createMoreInfoCard(cardId, cardContainer);
            }

            public void createTemporaryMoreInfoCard(Guid cardId)
            {
                createMoreInfoCard(cardId, selectCardPanel);
                // The position is set after the card is parented, so it is measured in
                // selectCardPanel's local space.
                reviewPositionLargeCard();
            }

            void createMoreInfoCard(Guid cardId, GameObject parent)
            {
                // Cards are always taken from the undead deck, the same deck the browser lists.
                card = cardFactory.getCardByCardInfo(ClientMetadata.undeadGuid, cardId, cardId.ToString());
                card.transform.SetParent(parent.transform);
            }

            public void destroyMoreInfoCard()
            {
                // A second call returns here, because the field is set to null after the destroy.
                if (card == null) return;

                UnityEngine.Object.Destroy(card);
                card = null;
            }

            void reviewPositionLargeCard()
            {
                card.transform.localPosition = new Vector3(130, 50, 0);
            }

            void createInfoCard(Guid cardId)
            {
                Deck userDeck = ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);

                if (userDeck.cards.ContainsKey(cardId))
                {
                    Deck_Card deckCard = userDeck.cards[cardId];
                }
            }

            void activePopUpMoreInfoCard()
            {
                popUpMoreInfoCard.SetActive(true);
            }
        }

        /// <summary>
        /// The scene's two panels: the list of the player's decks, and the deck being built.
        /// </summary>
        public class DeckEditor_CanvasElements
        {
            GameObject selectDeckPanel;
            GameObject viewCardDeckPanel;

            public DeckEditor_CanvasElements(Dictionary<string, GameObject> prefabs)
            {
                if (prefabs == null) return;

                selectDeckPanel = prefabs.ContainsKey("selectDeckPanel") ? prefabs["selectDeckPanel"] : null;
                viewCardDeckPanel = prefabs.ContainsKey("viewCardDeckPanel") ? prefabs["viewCardDeckPanel"] : null;
            }

            public void editDeckMode()
            {
                // Each mode shows exactly one of the two panels.
                selectDeckPanel.SetActive(false);
                viewCardDeckPanel.SetActive(true);
            }

            public void selectDeckMode()
            {
                selectDeckPanel.SetActive(true);
                viewCardDeckPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Attached to each card of the browser, whose name is its card id. In edit mode a click adds the card
        /// to the deck being built and hovering shows it enlarged; otherwise a click opens the pop-up.
        /// </summary>
        public class DeckEditor_ClickCard_BEHAVIOR : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
        {
            public void OnPointerClick(PointerEventData eventData)
            {
                // The name is the card id text that DeckEditor_Cards.render gave the tile. Any
                // other text makes the Guid constructor throw FormatException.
                Guid cardId = new Guid(gameObject.name);

                if (DeckEditor_Manager.isEditDeckMode) DeckEditor_Manager.addCardDeck(cardId);
                else DeckEditor_Manager.createWindowMoreInfoCard(cardId);
            }

            public void OnPointerEnter(PointerEventData eventData)
            {
                // Enter and exit work as a pair: enter creates the hover card and exit destroys
                // it, both only in edit mode.
                if (DeckEditor_Manager.isEditDeckMode) DeckEditor_Manager.createTemporaryMoreInfoCard(new Guid(gameObject.name));
            }

            public void OnPointerExit(PointerEventData eventData)
            {
                if (DeckEditor_Manager.isEditDeckMode) DeckEditor_Manager.destroyMoreInfoCard();
            }
        }
    }
}
