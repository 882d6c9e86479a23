// examples/SceneHost does the Unity engine's part for the two scenes, whose .unity files are not shipped: it
// builds each scene's objects, fills the root script's fields as Unity's loader does, sends Awake, plays one
// short session through the scene's own entry points and prints what the screen shows after each step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Assets.Scenes.Bestiary;
using Assets.Scenes.DeckEditor;
using Assets.Scenes.DeckEditor.DeckEditor_Manager_;

public static class SceneHost
{
    /// <summary>
    /// Suffixes of the seven cost-chart bars, in order. Each names a scene key such as
    /// "infographicFirst", and showDeckEditor prints a bar's position plus one as its number, so
    /// "Third" prints as 3.
    /// </summary>
    static readonly string[] chartBars = { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh" };

    /// <summary>
    /// Each scene is built from fresh objects by its own play method. The bestiary runs to its end,
    /// back button included, before the deck editor is built.
    /// </summary>
    public static void Main()
    {
        playBestiary();
        playDeckEditor();
    }

    /// <summary>
    /// Builds the bestiary's objects, keyed by the names of BestiaryRoot's fields, and loads the scene;
    /// "root" holds the object that carries BestiaryRoot.
    /// </summary>
    public static Dictionary<string, GameObject> buildBestiary()
    {
        // Every key must equal one of BestiaryRoot's fields letter for letter. load passes it to
        // GetField, which returns null for an unknown name, and SetValue on that null throws. The
        // object names are what the scene sees: the faction buttons are named "plants" and
        // "undead", and BestiaryTests expects a renamed plant button to leave the listed deck
        // unchanged.
        Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>
        {
            ["cardListContent"] = make("CardListContent"),
            ["cardPreview"] = make("CardPreview"),
            ["cardDescription"] = make<Text>("CardDescription"),
            ["plantButton"] = make<Image>("plants"),
            ["undeadButton"] = make<Image>("undead"),
            ["filterInputField"] = make<InputField>("FilterInputField"),
        };
        return load<BestiaryRoot>(scene);
    }

    /// <summary>
    /// Builds the deck editor's objects, keyed by the names of DeckEditor_Root's fields, with the children
    /// that its views look up, and loads the scene; "root" holds the object that carries DeckEditor_Root.
    /// </summary>
    public static Dictionary<string, GameObject> buildDeckEditor()
    {
        // The templates carry the named children that are later read with Transform.Find. A deck
        // tile has "Title", "Avatar" and "Border", which starts hidden; a card tile has "Title",
        // "Count" and "ManaCost". The card-container key is spelled exactly as the field it fills,
        // and that same spelling is used wherever the scene is read.
        Dictionary<string, GameObject> scene = new Dictionary<string, GameObject>
        {
            ["decksContent"] = make("DecksContent"),
            ["decksTemplate"] = make("DeckTemplate", make<Text>("Title"), make<Image>("Avatar"), hidden(make("Border"))),
            ["cardsContent"] = make("CardsContent"),
            ["pageText"] = make<Text>("PageText"),
            ["leftPageButton"] = make("LeftPageButton"),
            ["rightPageButton"] = make("RightPageButton"),
            ["cardСontainer"] = make("CardContainer"),
            ["card"] = make("Card"),
            ["selectCardPanel"] = make("SelectCardPanel"),
            ["selectDeckPanel"] = make("SelectDeckPanel"),
            ["viewCardDeckPanel"] = hidden(make("ViewCardDeckPanel")),
            ["cardTemplate"] = make("CardTemplate", make<Text>("Title"), make<Text>("Count"), make<Text>("ManaCost")),
            ["cardContentTile"] = make("CardContentTile"),
            ["countCards"] = make<Text>("CountCards"),
        };
        // The pop-up is made after the dictionary because it takes the card-container object as
        // its child, so one object is both a field value and part of the pop-up. It starts hidden,
        // as the closed pop-up.
        scene["popUpMoreInfoCard"] = hidden(make("PopUpMoreInfoCard", scene["cardСontainer"]));
        // Seven entries, one per bar, each with a "Scale" slider and a "Count" text; for "Fifth"
        // the key is "infographicFifth".
        foreach (string bar in chartBars)
            scene["infographic" + bar] = make("Infographic" + bar, make<Slider>("Scale"), make<Text>("Count"));

        return load<DeckEditor_Root>(scene);
    }

    /// <summary>
    /// Sends a click to the object's own pointer handler, as the engine's event system does.
    /// </summary>
    public static void click(GameObject target) => target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());

    /// <summary>
    /// As in click, the handler comes from GetComponent, which gives null when the object has none,
    /// so entering an object without an IPointerEnterHandler throws NullReferenceException.
    /// </summary>
    public static void enter(GameObject target) => target.GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData());

    public static void exit(GameObject target) => target.GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData());

    /// <summary>
    /// The active children of an object, in order.
    /// </summary>
    public static List<GameObject> shown(GameObject parent) =>
        Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).Where(child => child.activeSelf).ToList();

    /// <summary>
    /// Only direct children are searched and the name must match exactly. With no such child, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    public static string text(GameObject gameObject, string child) => gameObject.transform.Find(child).GetComponent<Text>().text;

    /// <summary>
    /// Children are reparented in argument order, so GetChild(0) is the first argument. An object
    /// passed here leaves any parent it had.
    /// </summary>
    static GameObject make(string name, params GameObject[] children)
    {
        GameObject gameObject = new GameObject(name);
        foreach (GameObject child in children) child.transform.SetParent(gameObject.transform);
        return gameObject;
    }

    /// <summary>
    /// The new object carries one component of type T besides its Transform, and it has no
    /// children.
    /// </summary>
    static GameObject make<T>(string name) where T : Component
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<T>();
        return gameObject;
    }

    /// <summary>
    /// Returns the same object, so it can wrap make inside an initializer. shown, describe and
    /// state then treat it as hidden until something calls SetActive(true).
    /// </summary>
    static GameObject hidden(GameObject gameObject)
    {
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// The loader's part: fills the root script's fields, private [SerializeField] ones too, and sends Awake.
    /// </summary>
    static Dictionary<string, GameObject> load<T>(Dictionary<string, GameObject> scene) where T : MonoBehaviour
    {
        // The root object is named after the script type, for example "BestiaryRoot".
        GameObject root = new GameObject(typeof(T).Name);
        T script = root.AddComponent<T>();
        // The binding flags reach public and non-public instance fields, since fields marked
        // [SerializeField] can be private.
        foreach (KeyValuePair<string, GameObject> field in scene)
            typeof(T).GetField(field.Key, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(script, field.Value);

        // Awake runs only after every field is filled, so it can use them. GetMethod is asked for
        // a non-public instance method only, so a public or absent Awake gives null and Invoke
        // throws.
        typeof(T).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(script, null);
        // "root" is added after the field loop, so it is never handed to GetField.
        scene["root"] = root;
        return scene;
    }

    static void playBestiary()
    {
        Dictionary<string, GameObject> scene = buildBestiary();
        BestiaryRoot root = scene["root"].GetComponent<BestiaryRoot>();
        InputField filter = scene["filterInputField"].GetComponent<InputField>();
        showBestiary("opened", scene);

        // Assigning a different text raises onValueChanged, the same path typing takes. Assigning
        // the text the field already holds raises nothing.
        filter.text = "ш";
        showBestiary("filter \"ш\"", scene);

        // "" differs from "ш", so this raises the event a second time and clears the filter.
        filter.text = "";
        showBestiary("filter emptied", scene);

        root.onClickUndeadButton();
        showBestiary("undead button", scene);

        // Index 2 is the third card still active after the undead button. With fewer than three
        // shown, the indexer throws ArgumentOutOfRangeException.
        click(shown(scene["cardListContent"])[2]);
        showBestiary("click the third card", scene);

        root.onClickBackButton();
        // loadedSceneName holds the last name passed to LoadScene, so this prints what the back
        // button asked for.
        Console.WriteLine("== Bestiary: back button loads " + SceneManager.loadedSceneName);
    }

    static void playDeckEditor()
    {
        Dictionary<string, GameObject> scene = buildDeckEditor();
        // This is a local function rather than a saved list. Each call reads the cards active at
        // that moment, so an index always refers to what the previous step left on screen.
        List<GameObject> cards() => shown(scene["cardsContent"]);
        showDeckEditor("opened", scene);

        DeckEditor_Manager.renderRight();
        showDeckEditor("page right", scene);

        DeckEditor_Manager.renderLeft();
        showDeckEditor("page left", scene);

        DeckEditor_Manager.switchToEditDeckMode();
        showDeckEditor("edit mode", scene);

        enter(cards()[0]);
        showDeckEditor("hover over the first card", scene);

        // The first card gets two clicks, then the pointer leaves it, and the eighth card (index
        // 7) gets one click. All four happen before anything is printed.
        click(cards()[0]);
        click(cards()[0]);
        exit(cards()[0]);
        click(cards()[7]);
        showDeckEditor("add the first card twice and the eighth once", scene);

        // A card object's name is its card id written as a Guid, so new Guid reads it back. A name
        // that is not a Guid makes the constructor throw FormatException.
        DeckEditor_Manager.removeCardDeck(new Guid(cards()[0].name));
        showDeckEditor("remove one copy of the first card", scene);

        DeckEditor_Manager.selectDeckMode();
        click(cards()[1]);
        showDeckEditor("leave edit mode and click the second card", scene);

        DeckEditor_Manager.destroyMoreInfoCard();
        scene["popUpMoreInfoCard"].SetActive(false);
        showDeckEditor("close the pop-up", scene);

        DeckEditor_Manager.onClickBackButton();
        Console.WriteLine("== Deck editor: back button loads " + SceneManager.loadedSceneName);
    }

    /// <summary>
    /// Prints four lines per step: a header, the active cards as describe renders them, the preview
    /// with the description text, and the two button colors in Color's RGBA form, such as RGBA(1,
    /// 1, 1, 1) for white.
    /// </summary>
    static void showBestiary(string step, Dictionary<string, GameObject> scene)
    {
        Console.WriteLine("== Bestiary: " + step);
        Console.WriteLine("  cards: " + describe(scene["cardListContent"]));
        Console.WriteLine("  info: " + describe(scene["cardPreview"]) + " | " + scene["cardDescription"].GetComponent<Text>().text);
        Console.WriteLine("  buttons: plants " + scene["plantButton"].GetComponent<Image>().color + ", undead " + scene["undeadButton"].GetComponent<Image>().color);
    }

    static void showDeckEditor(string step, Dictionary<string, GameObject> scene)
    {
        Text countCards = scene["countCards"].GetComponent<Text>();
        Console.WriteLine("== Deck editor: " + step);
        Console.WriteLine("  decks: " + describe(scene["decksContent"]));
        // The page text is printed as the scene set it, followed by whether each page button is
        // active.
        Console.WriteLine("  " + scene["pageText"].GetComponent<Text>().text + ", left button " + state(scene["leftPageButton"]) + ", right button " + state(scene["rightPageButton"]));
        Console.WriteLine("  cards: " + describe(scene["cardsContent"]));
        Console.WriteLine("  panels: decks " + state(scene["selectDeckPanel"]) + ", deck being built " + state(scene["viewCardDeckPanel"]) + ", pop-up " + state(scene["popUpMoreInfoCard"]));
        Console.WriteLine("  pop-up card: " + describe(scene["cardСontainer"]) + "; hovered card: " + describe(scene["selectCardPanel"]));
        Console.WriteLine("  deck being built: " + describe(scene["cardContentTile"]));
        Console.WriteLine("  count: " + countCards.text + " " + countCards.color);
        // Each bar prints as its position and its slider value, for example "1:2" when the first
        // bar's slider holds 2.
        Console.WriteLine("  chart: " + string.Join(" ", chartBars.Select((bar, i) => (i + 1) + ":" + scene["infographic" + bar].transform.Find("Scale").GetComponent<Slider>().value)));
    }

    /// <summary>
    /// Only the object's own flag is read, so a hidden parent does not change the result.
    /// </summary>
    static string state(GameObject gameObject) => gameObject.activeSelf ? "shown" : "hidden";

    /// <summary>
    /// Each active child as its parts: a Text's text, an Image's sprite, else the part's name.
    /// </summary>
    static string describe(GameObject parent) => string.Join("; ", shown(parent).Select(item =>
        string.Join(" ", shown(item).Select(part => part.GetComponent<Text>()?.text ?? part.GetComponent<Image>()?.sprite?.name ?? part.name))));
}
