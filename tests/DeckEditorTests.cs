/*
 * Drives the deck editor through DeckEditor_Manager's static methods and the pointer helpers, then
 * reads the scene SceneHost built. It checks the deck list, the paged card browser, the panels,
 * the tiles of the deck being built, the count label and the cost chart. Each test builds a new
 * scene. Tests that build a deck first call switchToEditDeckMode, which they expect to start an
 * empty deck. Cards are found by title on the current page and removed by the id of the undead
 * card with that title, so the undead deck's contents fix which titles can be reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Kernel;
using Kernel.Deck_;
using Assets.Scenes.DeckEditor.DeckEditor_Manager_;
using Assets.Scenes.DeckEditor.DeckEditor_Manager_.VIEW;
using Xunit;

using static SceneHost;

public class DeckEditorTests
{
    readonly Dictionary<string, GameObject> scene = buildDeckEditor();

    /// <summary>
    /// Most tests use the undead deck, which the tests expect the browser to list on opening.
    /// </summary>
    static Deck undead => ClientMetadata.getDeckByDeckId(ClientMetadata.undeadGuid);

    List<GameObject> browser => shown(scene["cardsContent"]);
    Text pageText => scene["pageText"].GetComponent<Text>();
    Text countLabel => scene["countCards"].GetComponent<Text>();

    /// <summary>
    /// Looks only at the current page. A title that is not among the active cards makes First throw
    /// InvalidOperationException.
    /// </summary>
    GameObject card(string title) => browser.First(card => text(card, "Title") == title);

    /// <summary>
    /// A bar's height is its "Scale" slider's value, for example 2 after two cost-1 cards.
    /// </summary>
    float bar(string name) => scene["infographic" + name].transform.Find("Scale").GetComponent<Slider>().value;

    /// <summary>
    /// Gives one string per active tile, made of title, count and cost, for example "Скелет 2 1"
    /// for two skeletons of cost 1.
    /// </summary>
    IEnumerable<string> deckTiles() => shown(scene["cardContentTile"]).Select(tile => text(tile, "Title") + " " + text(tile, "Count") + " " + text(tile, "ManaCost"));

    /// <summary>
    /// Goes by display name, which is unique within the undead deck, and passes the card's id, not
    /// a scene object.
    /// </summary>
    static void remove(string title) => DeckEditor_Manager.removeCardDeck(undead.cards.Values.First(card => card.getDisplayName() == title).getId());

    [Fact]
    public void OpeningListsThePlayersDecksAndThePageOneOfTheUndeadCards()
    {
        List<GameObject> decks = shown(scene["decksContent"]);
        // Deck objects are named by their deck id and listed in the order of the user's deck
        // dictionary: plants, then undead.
        Assert.Equal(ClientMetadata.userInfo.decks.value.Keys.Select(id => id.ToString()), decks.Select(deck => deck.name));
        Assert.Equal(new[] { "Растения", "Нежить" }, decks.Select(deck => text(deck, "Title")));
        Assert.Equal("undeadHero", decks[1].transform.Find("Avatar").GetComponent<Image>().sprite.name);

        // The undead deck has twelve cards, so page 1 holds the first ten and the text reads page
        // 1 of 2. The left button is hidden on that page.
        Assert.Equal(undead.cards.Keys.Take(10).Select(id => id.ToString()), browser.Select(card => card.name));
        Assert.Equal("Страница 1 из 2", pageText.text);
        Assert.False(scene["leftPageButton"].activeSelf);
        Assert.True(scene["rightPageButton"].activeSelf);
    }

    [Fact]
    public void PagingRightShowsTheRemainingCardsAndLeftGoesBack()
    {
        DeckEditor_Manager.renderRight();
        // Page 2 holds the remaining two cards and hides the right button.
        Assert.Equal(undead.cards.Keys.Skip(10).Select(id => id.ToString()), browser.Select(card => card.name));
        Assert.Equal("Страница 2 из 2", pageText.text);
        Assert.True(scene["leftPageButton"].activeSelf);
        Assert.False(scene["rightPageButton"].activeSelf);

        DeckEditor_Manager.renderLeft();
        Assert.Equal(10, browser.Count);
        Assert.Equal("Страница 1 из 2", pageText.text);
        Assert.False(scene["leftPageButton"].activeSelf);
    }

    [Fact]
    public void TheModesSwapThePanelsAndEachEditStartsAnEmptyDeck()
    {
        DeckEditor_Manager.switchToEditDeckMode();
        click(card("Скелет"));
        Assert.False(scene["selectDeckPanel"].activeSelf);
        Assert.True(scene["viewCardDeckPanel"].activeSelf);

        DeckEditor_Manager.selectDeckMode();
        Assert.True(scene["selectDeckPanel"].activeSelf);
        Assert.False(scene["viewCardDeckPanel"].activeSelf);

        // Entering edit mode again after selectDeckMode is expected to drop the card added before,
        // leaving no tiles, 0/30 and an empty first bar.
        DeckEditor_Manager.switchToEditDeckMode();
        Assert.Empty(deckTiles());
        Assert.Equal("0/30", countLabel.text);
        Assert.Equal(0, bar("First"));
        Assert.Equal("0", text(scene["infographicFirst"], "Count"));
    }

    [Fact]
    public void AClickInEditModeAddsTheCardToItsTileTheCountAndItsBarWithCostsAboveSevenInTheSeventh()
    {
        DeckEditor_Manager.switchToEditDeckMode();
        click(card("Скелет"));
        click(card("Скелет"));
        click(card("Костяной дракон"));

        Assert.Equal(new[] { "Скелет 2 1", "Костяной дракон 1 8" }, deckTiles());
        Assert.Equal("3/30", countLabel.text);
        Assert.Equal(2, bar("First"));
        Assert.Equal("2", text(scene["infographicFirst"], "Count"));
        Assert.Equal(1, bar("Seventh"));
    }

    [Fact]
    public void TheCountLabelIsGreenAtThirtyRedAboveAndYellowBelow()
    {
        DeckEditor_Manager.switchToEditDeckMode();
        // Thirty clicks on one card reach the limit exactly and turn the label green. A 31st click
        // turns it red, and two removals bring it to 29, which shows yellow.
        for (int i = 0; i < 30; i++) click(card("Зомби"));
        Assert.Equal(("30/30", Color.green), (countLabel.text, countLabel.color));

        click(card("Зомби"));
        Assert.Equal(("31/30", Color.red), (countLabel.text, countLabel.color));

        remove("Зомби");
        remove("Зомби");
        Assert.Equal(("29/30", Color.yellow), (countLabel.text, countLabel.color));
    }

    [Fact]
    public void RemovingACardLowersItsTileAndBarAndDropsTheTileAtZero()
    {
        DeckEditor_Manager.switchToEditDeckMode();
        click(card("Скелет"));
        click(card("Скелет"));

        // Each removal takes one copy. The tile drops from 2 to 1, then disappears at 0 together
        // with the bar.
        remove("Скелет");
        Assert.Equal(new[] { "Скелет 1 1" }, deckTiles());
        Assert.Equal(1, bar("First"));

        remove("Скелет");
        Assert.Empty(deckTiles());
        Assert.Equal(0, bar("First"));
        Assert.Equal("0/30", countLabel.text);
    }

    [Fact]
    public void RemovingACardThatIsNotInTheDeckLeavesTheDeckAsItWas()
    {
        DeckEditor_Manager.switchToEditDeckMode();
        click(card("Скелет"));

        // The zombie card never entered the deck, so the tiles must stay as they were.
        remove("Зомби");
        Assert.Equal(new[] { "Скелет 1 1" }, deckTiles());
    }

    [Fact]
    public void AClickOpensThePopUpAndHoveringInEditModeShowsTheTemporaryCard()
    {
        // Outside edit mode, a click is expected to open the pop-up with that card alone in the
        // container.
        click(card("Зомби"));
        Assert.True(scene["popUpMoreInfoCard"].activeSelf);
        Assert.Equal("Зомби", text(Assert.Single(shown(scene["cardСontainer"])), "Title"));

        DeckEditor_Manager.switchToEditDeckMode();
        enter(card("Гуль"));
        GameObject temporary = Assert.Single(shown(scene["selectCardPanel"]));
        Assert.Equal("Гуль", text(temporary, "Title"));
        // The hovered copy is expected at local position (130, 50, 0) in the select-card panel.
        Assert.Equal(new Vector3(130, 50, 0), temporary.transform.localPosition);

        exit(card("Гуль"));
        Assert.Empty(shown(scene["selectCardPanel"]));
        // Clears the pop-up card opened at the start; the manager's state is static and outlives
        // this test's scene.
        DeckEditor_Manager.destroyMoreInfoCard();
    }

    [Fact]
    public void SetActiveDeckShowsTheBorderOfThatTileAlone()
    {
        // VIEW is a private static field, read here by reflection. Under another name, GetField
        // would return null and the test would throw before asserting.
        DeckEditor_ViewDistributor view = (DeckEditor_ViewDistributor)typeof(DeckEditor_Manager).GetField("VIEW", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        view.decks.setActiveDeck(ClientMetadata.undeadGuid);
        // Making the undead deck active is expected to show the border of the second tile only.
        Assert.Equal(new[] { false, true }, shown(scene["decksContent"]).Select(tile => tile.transform.Find("Border").gameObject.activeSelf));
    }

    [Fact]
    public void BackLoadsTheMainMenu()
    {
        // Reset as in BestiaryTests, since the scene name is static.
        SceneManager.loadedSceneName = null;

        DeckEditor_Manager.onClickBackButton();
        Assert.Equal("Scenes/MainMenu/MainMenu", SceneManager.loadedSceneName);
    }
}
