/*
 * Checks the unit screen's lesson cards and the player tile against a fresh Scene. LessonAssign
 * turns a unit node into one card per lesson whose game is configured. UpdateGameItems then pushes
 * progress into those cards by lesson id. The helpers below read the cards back by the names they
 * were given. xUnit creates a new CardTests instance for each fact, so the scene field is rebuilt
 * and no test sees another test's cards.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Template.Client;
using Template.Example;

namespace Template.Tests
{
    public class CardTests
    {
        readonly Scene scene = Scene.Start();

        /// <summary>
        /// Reads the item parent again on each call, so every check sees the cards present at that
        /// moment.
        /// </summary>
        UnitGameItem[] Cards() => scene.unitGameManager.itemParent.GetComponentsInChildren<UnitGameItem>();

        /// <summary>
        /// Single throws when no card or more than one card has the name, so each lookup also
        /// asserts that the name is unique.
        /// </summary>
        UnitGameItem Card(string name) => Cards().Single(card => card.name == name);

        [Fact]
        public void LessonAssignShowsOneCardPerLessonInLessonOrder()
        {
            scene.unitGameManager.LessonAssign(Scene.UnitNode());

            Assert.Equal("Unit 1", scene.unitGameManager.unitValueTxt.text);
            // Cards are named by their lesson's game id, and "Count" is game 11 in the settings
            // checked further down. They follow the order of the node's lessons, not the order of
            // the ids.
            Assert.Equal(new[] { "12", "11" }, Cards().Select(card => card.name));
            Assert.Equal(new[] { "Shapes", "Count" }, Cards().Select(card => card.previewImage.sprite.name));
            Assert.Equal(new[] { "Find the circle", "Find the square" }, Card("12").pagesText.Select(page => page.text));
            Assert.Equal(new[] { "One", "Two" }, Card("11").pagesText.Select(page => page.text));
            // Every new card has three stars and none of them is on.
            Assert.All(Cards(), card => Assert.Equal(3, card.starParent.GetComponentsInChildren<UnityEngine.UI.Toggle>().Count(star => !star.isOn)));
        }

        [Fact]
        public void ALessonWhoseGameIsNotConfiguredGetsNoCardAndTheOthersKeepTheirLessons()
        {
            var node = Scene.UnitNode();
            // "Letters" is not in the configured game list, and ReturnUnitGame gives null for it
            // below, so only this lesson loses its card.
            node.lessons[0].game.title = "Letters";

            scene.unitGameManager.LessonAssign(node);

            Assert.Equal(new[] { "11" }, Cards().Select(card => card.name));
            Assert.Equal(new[] { "One", "Two" }, Card("11").pagesText.Select(page => page.text));
        }

        [Fact]
        public void AssigningAgainReplacesTheCardsAndTheirStars()
        {
            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            // The cards are counted after a frame has run, and there are still only two with three
            // stars each. A second assignment therefore replaces the cards and their stars rather
            // than adding to them.
            Host.RunFrame(0.1f);

            Assert.Equal(2, Cards().Length);
            Assert.All(Cards(), card => Assert.Equal(3, card.starParent.GetComponentsInChildren<UnityEngine.UI.Toggle>().Length));
        }

        [Fact]
        public void PagesAreLeftEmptyAndAWarningNamesTheLessonWhenTheirCountDiffers()
        {
            var node = Scene.UnitNode();
            // Lesson 1, whose card is "12", now has three pages against that card's two page
            // texts.
            node.lessons[0].pages.Add("Find the triangle");

            var log = Log.Capture(() => scene.unitGameManager.LessonAssign(node));

            Assert.All(Card("12").pagesText, page => Assert.Null(page.text));
            Assert.Contains("1 unitGameItem pages - text mismatch", log);
        }

        [Fact]
        public void UpdateGameItemsGivesEachCardItsProgressByLessonId()
        {
            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            // Each tuple is (lesson id, state, stars). Lesson 1 maps to card "12" and lesson 2 to
            // card "11", whatever order they are passed in. The padded " complete " still yields
            // the "complete" sprite, and 2.7 stars lights two of the three.
            scene.unitGameManager.UpdateGameItems(Scene.Progress((2, "locked", 0), (1, " complete ", 2.7f)));

            var complete = Card("12");
            Assert.True(complete.startButton.interactable);
            Assert.Equal("complete", complete.statusImage.sprite.name);
            Assert.False(complete.overlayTextPanel.gameObject.activeSelf);
            Assert.Equal(new[] { true, true, false }, complete.starToggles.Select(star => star.isOn));
            var locked = Card("11");
            Assert.False(locked.startButton.interactable);
            Assert.Equal("locked", locked.statusImage.sprite.name);
            // A locked lesson disables the start button and shows the overlay with the text
            // "Locked".
            Assert.True(locked.overlayTextPanel.gameObject.activeSelf);
            Assert.Equal("Locked", locked.overlayText.text);
        }

        [Fact]
        public void EachStateSetsTheButtonStatusImageAndOverlay()
        {
            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            var card = Card("12");

            scene.unitGameManager.UpdateGameItems(Scene.Progress((1, "comingSoon", 0), (2, "locked", 0)));
            Assert.False(card.startButton.interactable);
            // The state "comingSoon" gives the sprite named "comingsoon" and the overlay text
            // "Coming soon", with the button disabled.
            Assert.Equal("comingsoon", card.statusImage.sprite.name);
            Assert.Equal("Coming soon", card.overlayText.text);

            scene.unitGameManager.UpdateGameItems(Scene.Progress((1, "available", 0), (2, "locked", 0)));
            Assert.True(card.startButton.interactable);
            // "available" hides both the status image and the overlay and leaves the button
            // usable.
            Assert.False(card.statusImage.gameObject.activeSelf);
            Assert.False(card.overlayTextPanel.gameObject.activeSelf);
        }

        [Fact]
        public void StarsAboveTheTotalLightAllAndNoMore()
        {
            scene.unitGameManager.LessonAssign(Scene.UnitNode());
            // Five stars against the three toggles lights all three, and the extra stars are
            // ignored rather than causing an error.
            scene.unitGameManager.UpdateGameItems(Scene.Progress((1, "complete", 5), (2, "locked", 0)));

            Assert.Equal(new[] { true, true, true }, Card("12").starToggles.Select(star => star.isOn));
        }

        [Fact]
        public void ReturnUnitGameFindsAConfiguredGameByTitle()
        {
            var games = scene.installer.unitGameManagerSettings.unitGameList;

            Assert.Equal(11, games.ReturnUnitGame("Count").gameId);
            // A title with no configured game gives null.
            Assert.Null(games.ReturnUnitGame("Letters"));
        }

        [Fact]
        public void PlayerTilesShowAPlayerOrTheOverflowCount()
        {
            var tile = scene.playerNode;
            Sprite avatar = new Sprite(), backColor = new Sprite(), frame = new Sprite(), back = new Sprite();

            tile.Init(new PlayerNode.Settings(7), avatar, backColor, frame);
            Assert.Same(avatar, tile.avatarImage.sprite);
            Assert.Same(backColor, tile.backColorImage.sprite);
            Assert.Same(frame, tile.frameImage.sprite);
            // The player form of Init fills all three images and hides the text.
            Assert.False(tile.playerText.gameObject.activeSelf);

            // The overflow form shows "+count", puts the back sprite into the avatar image and
            // leaves the back colour from the earlier call in place.
            tile.Init(3, back, frame);
            Assert.Equal("+3", tile.playerText.text);
            Assert.Same(back, tile.avatarImage.sprite);
            Assert.Same(backColor, tile.backColorImage.sprite);
        }
    }
}
