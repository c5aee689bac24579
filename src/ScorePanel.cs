/*
 * Turns the current score from The.gameLogic, or a level time, into star states and progress-bar
 * fill. Sync and SyncTime read the level's three star thresholds and pass them to the static
 * SetStarsActive or SetStarsActiveReverse. Those methods decide each star's look and record in
 * ProgressLogic's gotStar sets which levels have already played a star's ghost animation.
 * SetStarPosition then places each star marker on the bar. The same steeperCurve and FinishKoef
 * shaping is applied to both the fill and the star positions, so a star sits where the fill
 * reaches its threshold.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScorePanel : MonoBehaviour {
	public UILabel score;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;
	public List<UISprite> additionalStar1;
	public List<UISprite> additionalStar2;
	public List<UISprite> additionalStar3;
	public UISlider progressBarReal;
	public UISprite progressBar;
	public UISprite progressBarFilled;
	/// <summary>
	/// GlowWidth is subtracted from the slider foreground's width to get MaxWidth. StartWidth is a
	/// fixed offset added to the bar width and to each star's x position.
	/// </summary>
	public int GlowWidth;
	public int StartWidth;
	/// <summary>
	/// Used as-is for the plain sprite bar, but overwritten whenever a progressBarReal slider is
	/// synced.
	/// </summary>
	public int MaxWidth = 450;
	public bool steeperCurve;
	/// <summary>
	/// Final multiplier on every fill fraction and star position, applied after the optional
	/// squaring.
	/// </summary>
	public float FinishKoef = 1f;
	public RadialTransformPosition radialStarPosition;
	
	/// <summary>
	/// Any of the three bar kinds may be assigned; each non-null one is updated independently from
	/// the same score.
	/// </summary>
	public void Sync() {
		int levelScores = (int)The.gameLogic.score;
		int neededScoreFor1Star = The.level.GetNeededScoreFor (1);
		float neededScoreFor2Stars = The.level.GetNeededScoreFor (2);
		float neededScoreFor3Stars = The.level.GetNeededScoreFor (3);

		SetScore(score, levelScores);
		SetStarsActive(The.level, levelScores, star1, star2, star3, "star-active", "star-passive", true, additionalStar1, additionalStar2, additionalStar3, "topStarActive", "star-passive");
		
		if (progressBarReal != null){
			progressBarReal.foregroundWidget.ResetAndUpdateAnchors ();
			// Anchors are refreshed first so the foreground width, and therefore MaxWidth,
			// reflects the current layout before star positions are computed from it.
			MaxWidth = progressBarReal.foregroundWidget.width - GlowWidth;
			// levelScores is converted to float by the division. For example, 1500 of a 2000
			// three-star threshold gives 0.75; steeperCurve squares that to 0.5625, and FinishKoef
			// 1 leaves it there.
			float fillFraction = levelScores / neededScoreFor3Stars;
			if (steeperCurve) {
				fillFraction *= fillFraction;
			}
			fillFraction *= FinishKoef;
			
			// Thresholds are expressed as fractions of the three-star score, so the third star
			// always lands at 1 before shaping.
			float star1Perc = neededScoreFor1Star / neededScoreFor3Stars;
			float star2Perc = neededScoreFor2Stars / neededScoreFor3Stars;
			float star3Perc = neededScoreFor3Stars / neededScoreFor3Stars;
			
			TweenSliderValue tween = TweenSliderValue.Begin (progressBarReal.gameObject, 0.3f, fillFraction);
			tween.method = UITweener.Method.EaseOut;
			
			SetStarPosition(star1, star1Perc);
			SetStarPosition(star2, star2Perc);
			SetStarPosition(star3, star3Perc);
		}
		if (progressBar != null){
			float fillFraction = levelScores / neededScoreFor3Stars;
			if (steeperCurve) {
				fillFraction *= fillFraction;
			}
			
			float star1Perc = neededScoreFor1Star / neededScoreFor3Stars;
			float star2Perc = neededScoreFor2Stars / neededScoreFor3Stars;
			float star3Perc = neededScoreFor3Stars / neededScoreFor3Stars;
			fillFraction *= FinishKoef;
			
			// The bar never grows past MaxWidth plus StartWidth. With MaxWidth 450 and a fill of
			// 1.2, Mathf.Min keeps 450 before StartWidth is added.
			int width = (int)Mathf.Min (MaxWidth, (MaxWidth*fillFraction)) + StartWidth;
			TweenWidth tween = TweenWidth.Begin (progressBar , 0.3f, width);
			tween.method = UITweener.Method.EaseOut;
			SetStarPosition(star1, star1Perc);
			SetStarPosition(star2, star2Perc);
			SetStarPosition(star3, star3Perc);
		}
		
		if (progressBarFilled != null) {
			float fillFraction = levelScores / neededScoreFor3Stars;
			if (steeperCurve) {
				fillFraction *= fillFraction;
			}
			fillFraction *= FinishKoef;
			// Lerp between 0 and 1 clamps the fill, so scores above the shaped maximum show a full
			// bar.
			progressBarFilled.fillAmount = Mathf.Lerp(0,1,fillFraction);
		}
	}
	
	/// <summary>
	/// Animates the label from its current value to currentScore over 0.5 seconds instead of
	/// setting the text at once. A null label is ignored.
	/// </summary>
	public static void SetScore(UILabel score, int currentScore, string format = null){
		if (score != null) {
			TweenLabelText tween = TweenLabelText.Begin(score.gameObject, 0.5f, currentScore);
			tween.format = format;
		}
	}
	
	public static void SetTimeScore(UILabel score, float currentScore, string format = null){
		score.text = ConvertTime(currentScore);
	}
	
	/// <summary>
	/// Stars are checked in order and nested, so the second is only considered once the first
	/// threshold is met, and the third once the second is met. Any star not reached is set passive.
	/// </summary>
	public static void SetStarsActive(LevelConfig currentLevel, int levelScores, UISprite star1, UISprite star2, UISprite star3, string activeSpriteName="star-active", string passiveSpriteName="star-passive", bool animation=true,
	                                  List<UISprite> additionalStar1=null, List<UISprite> additionalStar2=null, List<UISprite> additionalStar3=null, string additionalActiveSpriteName="topStarActive", string additionalPassiveSpriteName="star-passive") {
		bool useSprites = false;
		Color activeColor = new Color(1, 1, 1, 1);
		Color passiveColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		// Sprite swapping is used only when both names are given and star1's atlas contains both
		// sprites. Otherwise stars are tinted with activeColor or passiveColor, and the additional
		// sprite lists are still renamed.
		if (!string.IsNullOrEmpty(activeSpriteName) && !string.IsNullOrEmpty(passiveSpriteName) && star1.atlas != null && star1.atlas.GetSprite(activeSpriteName)!=null && star1.atlas.GetSprite(passiveSpriteName) != null) {
			useSprites = true;
		}
		
		if (levelScores >= currentLevel.GetNeededScoreFor(1)) {
			//set first star
			if (animation) {
				if (!ProgressLogic.gotStar1.Contains(currentLevel)) {
					SetSpriteColor(star1, activeColor, activeSpriteName, useSprites);
					if (additionalStar1 != null) {
						foreach (UISprite starSprite in additionalStar1) {
							starSprite.spriteName = additionalActiveSpriteName;
						}
					}
					UIUtils.AnimateGhost(star1.gameObject, 2, 0.5f);
					if (GlobalSetup.SpawnBigTextOnStar()) {
						GuiBase.SpawnBigText(Localization.Get("FirstStar"));
					}
					ProgressLogic.gotStar1.Add(currentLevel);
				}
			} else {
				SetSpriteColor(star1, activeColor, activeSpriteName, useSprites);
			}
			if (levelScores >= currentLevel.GetNeededScoreFor(2)) {
				//set second star
				if (animation) {
					if (!ProgressLogic.gotStar2.Contains(currentLevel)) {
						SetSpriteColor(star2, activeColor, activeSpriteName, useSprites);
						if (additionalStar2 != null) {
							foreach (UISprite starSprite in additionalStar2) {
								starSprite.spriteName = additionalActiveSpriteName;
							}
						}
						UIUtils.AnimateGhost(star2.gameObject, 2, 0.5f);
						if (GlobalSetup.SpawnBigTextOnStar()) {
							GuiBase.SpawnBigText(Localization.Get("SecondStar"));
						}
						ProgressLogic.gotStar2.Add(currentLevel);
					}
				} else {
					SetSpriteColor(star2, activeColor, activeSpriteName, useSprites);
				}
				if (levelScores >= currentLevel.GetNeededScoreFor(3)) {
					//set third star
					if (animation) {
						if (!ProgressLogic.gotStar3.Contains(currentLevel)) {
							SetSpriteColor(star3, activeColor, activeSpriteName, useSprites);
							if (additionalStar3 != null) {
								foreach (UISprite starSprite in additionalStar3) {
									starSprite.spriteName = additionalActiveSpriteName;
								}
							}
							UIUtils.AnimateGhost(star3.gameObject, 2, 0.5f);
							if (GlobalSetup.SpawnBigTextOnStar()) {
								GuiBase.SpawnBigText(Localization.Get("ThirdStar"));
							}
							ProgressLogic.gotStar3.Add(currentLevel);
						}
					} else {
						SetSpriteColor(star3, activeColor, activeSpriteName, useSprites);
					}
				} else {
					SetSpriteColor(star3, passiveColor, passiveSpriteName, useSprites);
				}
			} else {
				SetSpriteColor(star2, passiveColor, passiveSpriteName, useSprites);
				SetSpriteColor(star3, passiveColor, passiveSpriteName, useSprites);
			}
		} else {
			SetSpriteColor(star1, passiveColor, passiveSpriteName, useSprites);
			SetSpriteColor(star2, passiveColor, passiveSpriteName, useSprites);
			SetSpriteColor(star3, passiveColor, passiveSpriteName, useSprites);
		}
	}

	/// <summary>
	/// Merely a reverse version of the above method.
	/// </summary>
	/// <param name='currentLevel'>
	/// Current level.
	/// </param>
	/// <param name='levelScores'>
	/// Level scores.
	/// </param>
	/// <param name='star1'>
	/// Star1.
	/// </param>
	/// <param name='star2'>
	/// Star2.
	/// </param>
	/// <param name='star3'>
	/// Star3.
	/// </param>
	public static void SetStarsActiveReverse(LevelConfig currentLevel, int levelScores, UISprite star1, UISprite star2, UISprite star3) {
		// Works in the opposite direction to SetStarsActive. A value below a threshold turns that
		// star passive, starting from the third star. The ghost animation plays only for levels
		// not yet in the matching gotStar set, and each such level is then added to it. Here the
		// sprite names are fixed and sprite mode is forced on.
		Color activeColor = new Color(1, 1, 1, 1);
		Color passiveColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		if (levelScores < currentLevel.GetNeededScoreFor(3)) {
			if (!ProgressLogic.gotStar3.Contains(currentLevel)) {
				UIUtils.AnimateGhost(star3.gameObject, 2, 0.5f);
				SetSpriteColor(star3, passiveColor, "star-passive", true);
				ProgressLogic.gotStar3.Add(currentLevel);
			}
			if (levelScores < currentLevel.GetNeededScoreFor(2)) {
				if (!ProgressLogic.gotStar2.Contains(currentLevel)) {
					UIUtils.AnimateGhost(star2.gameObject, 2, 0.5f);
					SetSpriteColor(star2, passiveColor, "star-passive", true);
					ProgressLogic.gotStar2.Add(currentLevel);
				}
				if (levelScores < currentLevel.GetNeededScoreFor(1)) {
					if (!ProgressLogic.gotStar1.Contains(currentLevel)) {
						UIUtils.AnimateGhost(star1.gameObject, 2, 0.5f);
						SetSpriteColor(star1, passiveColor, "star-passive", true);
						ProgressLogic.gotStar1.Add(currentLevel);
					}
				} else {
					SetSpriteColor(star1, activeColor, "star-active", true);
				}
			} else {
				SetSpriteColor(star2, activeColor, "star-active", true);
				SetSpriteColor(star1, activeColor, "star-active", true);
			}
		} else {
			SetSpriteColor(star1, activeColor, "star-active", true);
			SetSpriteColor(star2, activeColor, "star-active", true);
			SetSpriteColor(star3, activeColor, "star-active", true);
		}
	}
	
	/// <summary>
	/// In sprite mode the sprite name changes and MakePixelPerfect resizes the widget. The saved
	/// localScale is then written back so that call cannot leave the star rescaled.
	/// </summary>
	static void SetSpriteColor(UISprite star, Color spriteColor, string spriteName, bool useSprites) {
		if (useSprites) {
			star.spriteName = spriteName;
			Vector3 localScale = star.transform.localScale;
			star.MakePixelPerfect();
			star.transform.localScale = localScale;
		} else {
			star.color = spriteColor;
		}
	}
	
	static string ConvertTime(float time) {
		// The time is rounded to whole seconds first, so 125.7 gives 2:06 and 59.7 gives 1:00.
		return string.Format("{0:0}:{1:00}", Mathf.Floor(Mathf.Round(time)/60), (Mathf.Round(time) % 60));
	}
	
	/// <summary>
	/// Same flow as Sync for timed levels. The score label shows the time as minutes and seconds.
	/// The time is rounded up to whole units before being compared with the star thresholds. Fill
	/// and star positions are fractions of the level's time limit as adjusted by GlobalLogic for
	/// dynamic difficulty, not fractions of the three-star value.
	/// </summary>
	public void SyncTime(float levelTime) {
		int neededScoreFor1Star = The.level.GetNeededScoreFor (1);
		float neededScoreFor2Stars = The.level.GetNeededScoreFor (2);
		float neededScoreFor3Stars = The.level.GetNeededScoreFor (3);
		
		float maxLevelTime = GlobalLogic.GetLimitUsingDynamicDifficulty (The.level, The.level.TimeLimit);
		
		SetTimeScore(score, levelTime);
		SetStarsActiveReverse(The.level, Mathf.CeilToInt(levelTime), star1, star2, star3);
		
		if (progressBarReal != null){
			progressBarReal.foregroundWidget.ResetAndUpdateAnchors ();
			MaxWidth = progressBarReal.foregroundWidget.width - GlowWidth;
			float fillFraction = levelTime / maxLevelTime;
			if (steeperCurve) {
				fillFraction *= fillFraction;
			}
			
			float star1Perc = neededScoreFor1Star / maxLevelTime;
			float star2Perc = neededScoreFor2Stars / maxLevelTime;
			float star3Perc = neededScoreFor3Stars / maxLevelTime;

			fillFraction *= FinishKoef;
			
			TweenSliderValue tween = TweenSliderValue.Begin (progressBarReal.gameObject, 0.3f, fillFraction);
			tween.method = UITweener.Method.EaseOut;
			
			SetStarPosition(star1, star1Perc);
			SetStarPosition(star2, star2Perc);
			SetStarPosition(star3, star3Perc);
		}
	}
	
	/// <summary>
	/// Applies the same squaring and FinishKoef as the fill. For example, a 0.5 threshold with
	/// steeperCurve becomes 0.25, giving x = 450 × 0.25 + StartWidth on a linear bar. If
	/// radialStarPosition is set, the shaped fraction is handed to it instead of changing x.
	/// </summary>
	void SetStarPosition(UISprite uiSprite, float perc) {
		Transform starTransform = uiSprite.transform;
		if (radialStarPosition == null) {
			if (steeperCurve) {
				perc *= perc;
			}
			perc *= FinishKoef;
			starTransform.localPosition = new Vector3 (((MaxWidth * perc) + StartWidth), starTransform.localPosition.y, starTransform.localPosition.z);
		} else {
			if (steeperCurve) {
				perc *= perc;
			}
			perc *= FinishKoef;
			radialStarPosition.SetRadialPosition(starTransform, perc);
		}
	}
}
