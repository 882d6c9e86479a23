/*
 * Keeps the player's data in static fields that are built once, the first time ClientMetadata is
 * used. There are two decks, each with a fresh Guid kept in plantsGuid or undeadGuid so other code
 * can fetch it through getDeckByDeckId. UserInfo files each deck under its info's id. Each Deck
 * files its cards under ids that every Deck_Card draws for itself at construction, so cards with
 * the same name or cost still get distinct keys. The ids change on every run, so they can be
 * compared only within one run.
 */
using System;
using System.Collections.Generic;

using Kernel.Deck_;
using Kernel.Deck_.Card_;

namespace Kernel
{
    /// <summary>
    /// The client's copy of the player's data: the player's decks, which are the two factions' decks.
    /// </summary>
    public static class ClientMetadata
    {
        /// <summary>
        /// Static initializers run in the order written, so both ids exist before userInfo below
        /// builds its decks. If these lines were moved after userInfo, the decks would carry ids
        /// other than the ones kept here.
        /// </summary>
        public static Guid plantsGuid = Guid.NewGuid();
        public static Guid undeadGuid = Guid.NewGuid();

        /// <summary>
        /// The plants deck holds five cards and the undead deck twelve. DeckEditorTests expect the
        /// undead twelve to fill two browser pages, ten cards and then two. Costs are text from "1"
        /// to "8".
        /// </summary>
        public static UserInfo userInfo = new UserInfo(
            new Deck(plantsGuid, "Растения", "plantsHero",
                new Deck_Card("Росток", "1", "Прорастает за один ход и прикрывает соседей."),
                new Deck_Card("Шиповник", "2", "Ранит каждого, кто его атакует."),
                new Deck_Card("Лоза", "3", "Опутывает врага, и тот пропускает ход."),
                new Deck_Card("Чертополох", "4", "Колючки летят во всех врагов на линии."),
                new Deck_Card("Дубовый страж", "5", "Стойкий защитник, восстанавливает здоровье каждый ход.")),
            new Deck(undeadGuid, "Нежить", "undeadHero",
                new Deck_Card("Скелет", "1", "Рассыпается и собирается вновь один раз."),
                new Deck_Card("Зомби", "2", "Медленный, но упорный."),
                new Deck_Card("Гуль", "3", "Съедает павших и становится сильнее."),
                new Deck_Card("Упырь", "4", "Пьёт здоровье врага при атаке."),
                new Deck_Card("Призрак", "5", "Проходит сквозь стражей."),
                new Deck_Card("Мумия", "6", "Проклинает атакующего."),
                new Deck_Card("Банши", "7", "Её крик оглушает всех врагов."),
                new Deck_Card("Костяной дракон", "8", "Сжигает целую линию."),
                new Deck_Card("Вампир", "3", "Превращается в летучую мышь и ускользает."),
                new Deck_Card("Лич", "5", "Поднимает павших союзников."),
                new Deck_Card("Вурдалак", "2", "Нападает первым."),
                new Deck_Card("Некромант", "6", "Призывает двух скелетов.")));

        /// <summary>
        /// The player's deck with that id, or null.
        /// </summary>
        public static Deck getDeckByDeckId(Guid deckId)
        {
            // Makes two lookups, the check and the indexer. An unknown id gives null rather than
            // KeyNotFoundException, and a caller that indexes the result's cards directly, as
            // CardFactory does, throws on it.
            return userInfo.decks.value.ContainsKey(deckId) ? userInfo.decks.value[deckId] : null;
        }
    }

    /// <summary>
    /// Constants of the game's rules.
    /// </summary>
    public static class Constans
    {
        /// <summary>
        /// DeckEditorTests expect the count label to read "n/30" against this number.
        /// </summary>
        public const int cardsCountInDeck = 30;
    }

    public class UserInfo
    {
        public UserDecks decks = new UserDecks();

        public UserInfo(params Deck[] userDecks)
        {
            // Dictionary.Add throws ArgumentException when two decks share an id.
            foreach (Deck deck in userDecks) decks.value.Add(deck.info.getDeckId(), deck);
        }
    }

    public class UserDecks
    {
        public Dictionary<Guid, Deck> value = new Dictionary<Guid, Deck>();
    }
}

namespace Kernel.Deck_
{
    using Kernel.Deck_.Card_;

    /// <summary>
    /// A deck: its info, its hero and its cards by card id, in the order they were given.
    /// </summary>
    public class Deck
    {
        public Deck_Info info;
        public Deck_Hero hero;
        public Dictionary<Guid, Deck_Card> cards = new Dictionary<Guid, Deck_Card>();

        public Deck(Guid deckId, string displayName, string avatar, params Deck_Card[] deckCards)
        {
            info = new Deck_Info(deckId, displayName);
            hero = new Deck_Hero(avatar);

            // Each Deck_Card draws its own id, so Add collides only if the same card object is
            // passed twice.
            foreach (Deck_Card deckCard in deckCards) cards.Add(deckCard.getId(), deckCard);
        }
    }

    public class Deck_Info
    {
        /// <summary>
        /// Set once in the constructor and read only through the getters below.
        /// </summary>
        Guid deckId;
        string displayName;

        public Deck_Info(Guid deckId, string displayName)
        {
            this.deckId = deckId;
            this.displayName = displayName;
        }

        public Guid getDeckId() { return deckId; }

        public string getDisplayName() { return displayName; }
    }

    public class Deck_Hero
    {
        string avatar;

        public Deck_Hero(string avatar)
        {
            this.avatar = avatar;
        }

        /// <summary>
        /// The name of the hero's sprite under Images/CardAvatars/.
        /// </summary>
        public string getAvatar() { return avatar; }
    }
}

namespace Kernel.Deck_.Card_
{
    public class Deck_Card
    {
        /// <summary>
        /// Drawn when the card is constructed, so every instance has its own id, even one built
        /// with identical text.
        /// </summary>
        Guid id = Guid.NewGuid();
        string displayName;
        string prices;
        string description;

        public Deck_Card(string displayName, string prices, string description)
        {
            this.displayName = displayName;
            this.prices = prices;
            this.description = description;
        }

        public Guid getId() { return id; }

        public string getDisplayName() { return displayName; }

        /// <summary>
        /// The cost as text; its first character picks the cost chart's bar.
        /// </summary>
        public string getPrices() { return prices; }

        public string getDescription() { return description; }
    }
}
