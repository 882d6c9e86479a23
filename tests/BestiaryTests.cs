/*
 * Checks the bestiary through the same helpers SceneHost uses. Each test gets its own freshly
 * loaded scene and drives it by setting the filter's text, clicking cards or calling
 * BestiaryRoot's button methods. It then compares the titles of the active cards, the preview, the
 * description and the button colors with ClientMetadata's decks. Expected titles come from the
 * deck data itself, so the tests follow changes to the card list. The assembly attribute makes
 * xUnit run the tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Kernel;
using Assets.Scenes.Bestiary;
using Xunit;

using static SceneHost;

// Both scenes keep their state in static managers.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BestiaryTests
{
    /// <summary>
    /// xUnit constructs the class once per test, so every test starts from a scene just built and
    /// sent Awake.
    /// </summary>
    readonly Dictionary<string, GameObject> scene = buildBestiary();

    BestiaryRoot root => scene["root"].GetComponent<BestiaryRoot>();
    InputField filter => scene["filterInputField"].GetComponent<InputField>();
    Text description => scene["cardDescription"].GetComponent<Text>();

    IEnumerable<string> listed() => shown(scene["cardListContent"]).Select(card => text(card, "Title"));

    static IEnumerable<string> deckTitles(Guid deckId) => ClientMetadata.getDeckByDeckId(deckId).cards.Values.Select(card => card.getDisplayName());

    [Fact]
    public void OpeningShowsThePlantsCards()
    {
        Assert.Equal(deckTitles(ClientMetadata.plantsGuid), listed());
    }

    [Fact]
    public void FactionButtonsShowTheirDeckHighlightThePressedOneAndEmptyTheFilter()
    {
        // Color32 converts to Color by dividing each channel by 255, so this is about (0.94, 0.73,
        // 0.22, 1).
        Color pressed = new Color32(240, 185, 55, 255);
        // The filter is set first so the test can check that switching faction empties it.
        filter.text = "лоза";

        root.onClickUndeadButton();
        Assert.Equal(deckTitles(ClientMetadata.undeadGuid), listed());
        Assert.Equal(pressed, scene["undeadButton"].GetComponent<Image>().color);
        Assert.Equal(Color.white, scene["plantButton"].GetComponent<Image>().color);
        Assert.Equal("", filter.text);

        root.onClickPlantButton();
        Assert.Equal(deckTitles(ClientMetadata.plantsGuid), listed());
        Assert.Equal(pressed, scene["plantButton"].GetComponent<Image>().color);
        Assert.Equal(Color.white, scene["undeadButton"].GetComponent<Image>().color);
    }

    [Fact]
    public void AButtonOfAnotherNameKeepsTheCurrentDeck()
    {
        root.onClickUndeadButton();
        // Only the object's name changes. The test expects the list to stay on the undead deck, so
        // the object name decides which deck a button picks.
        scene["plantButton"].name = "garden";

        root.onClickPlantButton();
        Assert.Equal(deckTitles(ClientMetadata.undeadGuid), listed());
    }

    [Fact]
    public void TypingNarrowsTheListIgnoringCaseAndEmptyingShowsEveryCard()
    {
        // Upper-case "ЛОЗ" is expected to match "Лоза" and no other plants card.
        filter.text = "ЛОЗ";
        Assert.Equal(new[] { "Лоза" }, listed());

        filter.text = "";
        Assert.Equal(deckTitles(ClientMetadata.plantsGuid), listed());
    }

    [Fact]
    public void ClickingACardShowsItEnlargedWithItsDescriptionUntilTheFactionChanges()
    {
        List<GameObject> cards = shown(scene["cardListContent"]);
        click(cards[0]);
        click(cards[1]);

        GameObject preview = Assert.Single(shown(scene["cardPreview"]));
        Assert.Equal(text(cards[1], "Title"), text(preview, "Title"));
        // Only the x scale is compared, and the preview must be larger than the list's copy.
        Assert.True(preview.transform.localScale.x > cards[1].transform.localScale.x);
        Assert.Equal(ClientMetadata.getDeckByDeckId(ClientMetadata.plantsGuid).cards[new Guid(cards[1].name)].getDescription(), description.text);

        root.onClickUndeadButton();
        Assert.Empty(shown(scene["cardPreview"]));
        Assert.Equal("", description.text);
    }

    [Fact]
    public void BackLoadsTheMainMenu()
    {
        // SceneManager's name is static, so it is reset here to keep a value from an earlier test
        // from passing the assertion.
        SceneManager.loadedSceneName = null;

        root.onClickBackButton();
        Assert.Equal("Scenes/MainMenu/MainMenu", SceneManager.loadedSceneName);
    }
}
