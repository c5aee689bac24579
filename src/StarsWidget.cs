/*
 * Shows a level's score, best score, target text and three stars or medals, and can animate newly
 * earned stars one after another. SetLevelConfig computes the star count for the shown score and
 * for the saved best, fills the labels, and either shows the final state or prepares an animation
 * that StartAnimation plays later. Star states are judged against gotMaxStars, the saved best,
 * while the animation runs up to the star count of the current score. On time levels the displayed
 * value is the time limit minus the score, through GetScore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class StarsWidget : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel nextTargetLabel;
    public UILabel scoreBestLabel;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UILabel star1label;
    public UILabel star2label;
    public UILabel star3label;
    public bool medals;
    public bool timeScore;
    public bool formatScore;
    public bool formatStarScore;
    private LevelConfig currentLevel;
    private int gotMaxStars;
    /// <summary>
    /// These three values are passed to each star's ghost animation in AnimateStar.
    /// </summary>
    private const float StarAnimTime = 0.4f;
    private const float PosTween = 20f;
    private const float SizeTween = 50f;
    private int currentScore;
    /// <summary>
    /// stars and starPos are one-based: index 0 holds a placeholder, so a star number indexes them
    /// directly.
    /// </summary>
    private List<GameObject> stars = new List<GameObject>();
    private int newAnimatedStarsCount;
    private List<Vector3> starPos = new List<Vector3>();
    public void SetLevelConfig(LevelConfig newCurrentLevel, int newCurrentScore = 0, bool animation = false)
    {
        this.currentLevel = newCurrentLevel;
        this.currentScore = newCurrentScore;
        int levelScores = ProgressLogic.GetLevelScores(this.currentLevel.Campaign, this.currentLevel.Index);
        // A score of 0 means the saved best is shown instead.
        if (this.currentScore == 0)
        {
            this.currentScore = levelScores;
        }
        int starCount = ProgressLogic.GetStars(this.currentLevel, this.currentScore);
        // Example: if the saved best earns 1 star and the new score earns 3, starCount is 3 and
        // gotMaxStars is 1.
        this.gotMaxStars = ProgressLogic.GetStars(this.currentLevel, levelScores);
        this.SetCurrentTarget();
        this.SetBestScore(levelScores);
        SetStarsLabels(this.currentLevel, this.star1label, this.star2label, this.star3label, this.timeScore, this.formatStarScore);
        if (animation)
        {
            // Animation mode starts the score at 0 and shows the stars in their faded state.
            // SetStars only records how many stars to animate; StartAnimation plays them.
            this.SetCurrentScore(0, false);
            this.SetStarsPassive();
            this.SetStars(starCount, this.gotMaxStars);
            return;
        }
        this.SetCurrentScore(this.currentScore, false);
        this.SetStarsActive();
    }

    public static void SetStarsLabels(LevelConfig currentLevel, UILabel star1Label = null, UILabel star2Label = null, UILabel star3Label = null, bool timeScore = false, bool formatStarScore = false)
    {
        if (star1Label != null)
        {
            star1Label.text = StarsWidget.GetScoreTextByStars(currentLevel, 1, timeScore, formatStarScore);
        }
        if (star2Label != null)
        {
            star2Label.text = StarsWidget.GetScoreTextByStars(currentLevel, 2, timeScore, formatStarScore);
        }
        if (star3Label != null)
        {
            star3Label.text = StarsWidget.GetScoreTextByStars(currentLevel, 3, timeScore, formatStarScore);
        }
    }

    private static string GetScoreTextByStars(LevelConfig currentLevel, int stars, bool timeScore, bool formatStarScore)
    {
        int neededScoreFor = currentLevel.GetNeededScoreFor(stars);
        if (timeScore)
        {
            // On time levels the first star shows score 0, which GetScore turns into the full
            // limit; the other stars show their needed score, converted the same way.
            int score = (stars != 1) ? neededScoreFor : 0;
            return StarsWidget.GetScoreText(currentLevel, score, true, formatStarScore);
        }
        if (formatStarScore)
        {
            return string.Format(Localization.Get("ScoreStarFormat" + stars), neededScoreFor);
        }
        return neededScoreFor.ToString();
    }

    private static string GetScoreText(LevelConfig currentLevel, int score, bool timeScore, bool formatScore)
    {
        score = StarsWidget.GetScore(currentLevel, score, timeScore);
        string text = string.Empty;
        if (timeScore)
        {
            // Shows whole minutes and two-digit seconds. Example: 75 shows 1:15.
            text = string.Format("{0:0}:{1:00}", Mathf.Floor(score / 60), score % 60);
        }
        else
        {
            text = score.ToString();
        }
        if (formatScore)
        {
            return string.Format(Localization.Get("YourScoreFormat"), text);
        }
        return text;
    }

    public static int GetScore(LevelConfig currentLevel, int score, bool timeScore)
    {
        if (timeScore)
        {
            // Example: a limit of 120 after dynamic difficulty and a score of 45 give 75.
            return GlobalLogic.GetLimitUsingDynamicDifficulty(currentLevel, currentLevel.TimeLimit) - score;
        }
        return score;
    }

    private bool GotStar(int starNumber)
    {
        // Judged against the saved best, not the score on display.
        return this.gotMaxStars >= starNumber;
    }

    private void SetStarActiveAfterAnimation(UISprite star, int starNumber)
    {
        if (this.medals)
        {
            string spriteName = "medal-bronze";
            // Any number other than 1 to 3 keeps the bronze default.
            switch (starNumber)
            {
                case 1:
                    spriteName = "medal-bronze";
                    break;
                case 2:
                    spriteName = "medal-silver";
                    break;
                case 3:
                    spriteName = "medal-gold";
                    break;
            }
            StarsWidget.SetSpriteColor(star, Color.white, spriteName);
        }
        else
        {
            StarsWidget.SetSpriteColor(star, Color.white, "star");
        }
    }

    private void SetStarsPassive()
    {
        // star1 must be set here, since its atlas decides which sprites exist.
        UIAtlas atlas = this.star1.atlas;
        if (this.medals)
        {
            // The unearned and earned tints both use alpha 0.4.
            Color unearnedColor = new Color(0f, 0f, 0f, 0.4f);
            Color earnedColor = new Color(1f, 1f, 1f, 0.4f);
            StarsWidget.SetSpriteColor(this.star1, (!this.GotStar(1)) ? unearnedColor : earnedColor, "medal-bronze");
            StarsWidget.SetSpriteColor(this.star2, (!this.GotStar(2)) ? unearnedColor : earnedColor, "medal-silver");
            StarsWidget.SetSpriteColor(this.star3, (!this.GotStar(3)) ? unearnedColor : earnedColor, "medal-gold");
        }
        else
        {
            Color unearnedColor = new Color(0f, 0f, 0f, 0.4f);
            Color earnedColor = new Color(1f, 1f, 1f, 0.4f);
            // The dedicated disabled and pressed sprites are used only when the atlas has both;
            // otherwise the plain star is tinted.
            if (atlas.GetSprite("star__disabled") != null && atlas.GetSprite("star__pressed") != null)
            {
                StarsWidget.SetSpriteColor(this.star1, Color.white, (!this.GotStar(1)) ? "star__disabled" : "star__pressed");
                StarsWidget.SetSpriteColor(this.star2, Color.white, (!this.GotStar(2)) ? "star__disabled" : "star__pressed");
                StarsWidget.SetSpriteColor(this.star3, Color.white, (!this.GotStar(3)) ? "star__disabled" : "star__pressed");
            }
            else
            {
                StarsWidget.SetSpriteColor(this.star1, (!this.GotStar(1)) ? unearnedColor : earnedColor, "star");
                StarsWidget.SetSpriteColor(this.star2, (!this.GotStar(2)) ? unearnedColor : earnedColor, "star");
                StarsWidget.SetSpriteColor(this.star3, (!this.GotStar(3)) ? unearnedColor : earnedColor, "star");
            }
        }
    }

    private void SetStarsActive()
    {
        // If any star sprite is missing, all three are left unchanged.
        if (this.star1 == null || this.star2 == null || this.star3 == null)
        {
            return;
        }
        Color unearnedColor = new Color(0f, 0f, 0f, 0.4f);
        Color white = Color.white;
        UIAtlas atlas = this.star1.atlas;
        if (this.medals)
        {
            StarsWidget.SetSpriteColor(this.star1, (!this.GotStar(1)) ? unearnedColor : white, "medal-bronze");
            StarsWidget.SetSpriteColor(this.star2, (!this.GotStar(2)) ? unearnedColor : white, "medal-silver");
            StarsWidget.SetSpriteColor(this.star3, (!this.GotStar(3)) ? unearnedColor : white, "medal-gold");
        }
        else if (atlas.GetSprite("star__disabled") != null)
        {
            // With a disabled sprite available, earned stars use the plain star at full white; the
            // pressed sprite is not checked here.
            StarsWidget.SetSpriteColor(this.star1, Color.white, (!this.GotStar(1)) ? "star__disabled" : "star");
            StarsWidget.SetSpriteColor(this.star2, Color.white, (!this.GotStar(2)) ? "star__disabled" : "star");
            StarsWidget.SetSpriteColor(this.star3, Color.white, (!this.GotStar(3)) ? "star__disabled" : "star");
        }
        else
        {
            StarsWidget.SetSpriteColor(this.star1, (!this.GotStar(1)) ? unearnedColor : white, "star");
            StarsWidget.SetSpriteColor(this.star2, (!this.GotStar(2)) ? unearnedColor : white, "star");
            StarsWidget.SetSpriteColor(this.star3, (!this.GotStar(3)) ? unearnedColor : white, "star");
        }
    }

    private static void SetSpriteColor(UISprite star, Color spriteColor, string spriteName)
    {
        star.spriteName = spriteName;
        star.color = spriteColor;
    }

    private void SetCurrentTarget()
    {
        if (this.nextTargetLabel != null)
        {
            this.nextTargetLabel.text = this.currentLevel.GetTargetText();
        }
    }

    public void SetCurrentScore(int score, bool setAnimation = false)
    {
        if (this.scoreLabel != null)
        {
            if (setAnimation)
            {
                // The tween counts from 0 to the displayed value over one second, in seconds mode
                // on time levels; this branch does not set the label text directly.
                TweenLabelText tweenLabelText = TweenLabelText.Begin(this.scoreLabel.gameObject, 1f, StarsWidget.GetScore(this.currentLevel, score, this.timeScore));
                if (this.formatScore)
                {
                    tweenLabelText.format = Localization.Get("YourScoreFormat");
                }
                tweenLabelText.from = 0;
                tweenLabelText.seconds = this.timeScore;
                return;
            }
            this.scoreLabel.text = StarsWidget.GetScoreText(this.currentLevel, score, this.timeScore, this.formatScore);
        }
    }

    public void SetBestScore(int levelScores)
    {
        if (this.scoreBestLabel != null)
        {
            // With no best score the label is left empty, and the best score is never wrapped in
            // YourScoreFormat.
            if (levelScores > 0)
            {
                this.scoreBestLabel.text = string.Format(Localization.Get("YourScoreBest"), StarsWidget.GetScoreText(this.currentLevel, levelScores, this.timeScore, false));
            }
            else
            {
                this.scoreBestLabel.text = string.Empty;
            }
        }
    }

    public void StartTestAnimation()
    {
        Debug.Log("StartTestAnimation");
        // Replaces the global game logic and level with generated test ones before running the
        // animation path.
        The.gameLogic = GuiTestUtils.GenerateRandomGameLogic();
        The.level = GuiTestUtils.GetDevLevel();
        this.SetLevelConfig(The.level, (int)The.gameLogic.score, true);
    }

    private void PrepareAnimation()
    {
        // The lists are filled only once, from the star sprites' current objects and positions.
        if (this.stars.Count == 0)
        {
            this.stars = new List<GameObject> { null, this.star1.gameObject, this.star2.gameObject, this.star3.gameObject };
        }
        if (this.starPos.Count == 0)
        {
            this.starPos = new List<Vector3> { Vector3.zero, this.star1.transform.localPosition, this.star2.transform.localPosition, this.star3.transform.localPosition };
        }
    }

    public void StartAnimation()
    {
        this.SetCurrentScore(this.currentScore, true);
        Debug.Log("Start animation");
        // The lists must exist before StartStarsAnimation, which indexes them by star number.
        this.PrepareAnimation();
        this.StartStarsAnimation();
    }

    public void SetStars(int newStarCount, int maxStarCount)
    {
        Debug.Log("New stars: " + newStarCount + " - old = " + maxStarCount);
        this.newAnimatedStarsCount = newStarCount;
    }

    internal void StartStarsAnimation()
    {
        // Nothing plays when no stars were earned.
        if (this.newAnimatedStarsCount > 0)
        {
            this.AnimateStar(1);
        }
    }

    private void AnimateStarOnPlace(int currentStar)
    {
        Debug.Log("Got star:" + currentStar);
        // Star 0 is the placeholder and is skipped.
        if (currentStar > 0)
        {
            UISprite starSprite = this.stars[currentStar].GetComponent<UISprite>();
            this.SetStarActiveAfterAnimation(starSprite, currentStar);
            GuiSettings.SpawnStarParticles(starSprite.gameObject);
            UIUtils.AnimateGhost(starSprite.gameObject, 2f, 0.5f, null, null);
        }
    }

    private void AnimateStar(int starNumber)
    {
        GameObject starObject = this.stars[starNumber];
        // Each star's completion callback starts the next one, so the stars play in sequence.
        // Example: with 2 to animate, star 1 settles, then star 2, then the chain stops.
        UIUtils.AnimateGhostBack(starObject, SizeTween, PosTween, StarAnimTime, delegate
        {
            this.AnimateStarOnPlace(starNumber);
            if (starNumber < this.newAnimatedStarsCount)
            {
                this.AnimateStar(starNumber + 1);
            }
        });
    }
}
