/*
 * Connects the scene system to Gameplay and moves between levels. Init goes to Gameplay.Init and
 * the back button to Pause. Restart, Skip, Next and Prev set Profile counters and ad placement
 * names, then push or switch to a new GameplayScene. TakeScreenShot sets a flag that LateUpdate
 * uses once: it renders the gameplay camera into an off-screen texture and writes the result as a
 * PNG.
 */
using System;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;

namespace Brasanix
{
	public class GameplayScene : Scene
	{
		[SerializeField]
		private Gameplay gameplay;

		private int resWidth;

		private int resHeight;

		/// <summary>
		/// Set by TakeScreenShot and cleared once LateUpdate has written the file.
		/// </summary>
		private bool takeHiResShot;

		[SerializeField]
		private Camera camera;

		public override void Init(object data)
		{
			gameplay.Init();
		}

		public override void OnBackButtonPressed()
		{
			gameplay.Pause();
		}

		/// <summary>
		/// i becomes DefaultLevelNumber, and Init treats 1 as the buff-driven level mode.
		/// </summary>
		public void Restart(int i)
		{
			Profile.TutorialStep = -1;
			Profile.DefaultLevelNumber = i;
			if (Profile.DefaultLevelNumber == 1)
			{
				var obstacleTutorials = new[]
				{
					"Level 4-1",
					"Level 7-1",
					"Level 10-1",
					"Level 13-1",
					"Level 17-1",
					"Level 20-1",
					"Level 22-1",
					"Level 25-1",
					"Level 27-1"
				};
				// Counts as a first win when the last beaten level is the one just before the
				// current level number.
				var firstTimeWin = Profile.LevelBeaten == Profile.LevelNumber - 1;
				if (firstTimeWin)
				{
					if (obstacleTutorials.Contains(AdsManager.PlacementName))
					{
						Analytics.SendAction("first_try_obstacle");
						Analytics.SendKey();
						Analytics.firstTime("obstacle_done");
					}
					else if (AdsManager.PlacementName == "buff_tut_done")
					{
						Analytics.SendAction("first_try_buff");
						Analytics.SendKey();
						Analytics.firstTime("first_try_buff");
					}
				}
			}
			Profile.BuffLevelNumber = 0;
			Profile.PastryLevelNumber = 0;
			if (Profile.DefaultLevelNumber == 1)
			{
				// In mode 1, the run starts again from LevelModel.Start.
				Profile.SpecialLevelNumber = LevelModel.Start;
			}
			// Coin is reset after the push has been requested.
			Scene.Push<GameplayScene>();
			Profile.Coin = 0;
		}

		public void Skip()
		{
			Next();
			if (Profile.DefaultLevelNumber == 1)
			{
				// Rounds up to the next multiple of 5: level 12 gives 15 and level 15 gives 20.
				// Next has already switched the scene, and this switches again with the new
				// number.
				var nextAutoLevel = Profile.CurrentLevelNumber / 5 * 5 + 5;
				Profile.SpecialLevelNumber = nextAutoLevel;
				Scene.Switch<GameplayScene>();
			}
		}

		public void Next()
		{
			Profile.TutorialStep = -1;
			AdsManager.PlacementName = "End_of_Level";
			// LevelNumber -1 sends the player into mode 1 from level 0. The placement is set to
			// "Start" only after the switch.
			if (Profile.LevelNumber == -1)
			{
				Profile.DefaultLevelNumber = 1;
				Profile.LastLevel = 0;
				Profile.TutorialStep = -1;
				Scene.Switch<GameplayScene>();
				AdsManager.PlacementName = "Start";
				return;
			}
			if (Profile.LevelNumber == 2)
			{
				AdsManager.PlacementName = "tuto_2_done";
				AdsManager.I.ShowInterstitial();
			}
			// Level 0 goes back to the home screen in mode 0.
			if (Profile.LevelNumber == 0)
			{
				Profile.DefaultLevelNumber = 0;
				Profile.TutorialStep = -1;
				Scene.Switch<UIHome>();
				return;
			}
			// In mode 1, an interstitial is shown when PastryLevel is not negative, then
			// SpecialLevelNumber advances.
			if (Profile.DefaultLevelNumber == 1)
			{
				if (Profile.PastryLevel >= 0)
				{
					if (TutorialManager.I.FirstAd)
					{
						AdsManager.PlacementName = "New_Pastry_Tut";
					}
					else
					{
						AdsManager.PlacementName = "New_Pastry";
					}
					AdsManager.I.ShowInterstitial();
				}
				Profile.SpecialLevelNumber++;
				Scene.Switch<GameplayScene>();
			}
			else
			{
				Profile.LastLevel = Profile.LevelNumber - 1;
				// The purchase is offered when LevelNumber equals (LevelBeaten + 1) * 15; for
				// example, LevelBeaten 1 triggers at 30.
				if (Profile.LevelNumber == (Profile.LevelBeaten + 1) * 15)
				{
					AdsManager.PlacementName = "Level_50";
					IAP.I.Purchase("DiscountNextLevels");
				}
				Scene.Push<GameplayScene>();
			}
		}

		/// <summary>
		/// Above level 1 it steps back a level; at level 1 it resets to mode 0; at 0 or below it
		/// does nothing.
		/// </summary>
		public void Prev()
		{
			if (Profile.LevelNumber > 1)
			{
				if (Profile.DefaultLevelNumber == 1)
				{
					Profile.SpecialLevelNumber--;
				}
				else
				{
					Profile.LastLevel = Profile.LevelNumber - 1;
				}
				Scene.Push<GameplayScene>();
				return;
			}
			if (Profile.LevelNumber == 1)
			{
				Profile.TutorialStep = -1;
				Profile.DefaultLevelNumber = 0;
				Profile.BuffLevelNumber = 0;
				Profile.PastryLevelNumber = 0;
				Profile.SpecialLevelNumber = LevelModel.Start;
				AdsManager.PlacementName = "";
				Scene.Switch<GameplayScene>();
			}
		}

		public void TakeScreenShot()
		{
			takeHiResShot = true;
		}

		public static string ScreenShotName(int width, int height)
		{
			// The file sits under DICommon.EmailPath and is named with the size and a
			// day-month-year date.
			return string.Format(DICommon.EmailPath + "/BakeTheCake_{0}x{1}_{2}.png", width, height, DateTime.Now.ToString("dd-MM-yy"));
		}

		private void LateUpdate()
		{
			if (takeHiResShot)
			{
				// RenderTexture.active is saved and restored so rendering after the shot is
				// unaffected.
				RenderTexture activeRenderTexture = RenderTexture.active;
				resWidth = Screen.width;
				resHeight = Screen.height;
				RenderTexture renderTexture = new RenderTexture(resWidth, resHeight, 24);
				gameplay.Camera.targetTexture = renderTexture;
				Texture2D texture2D = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
				gameplay.Camera.Render();
				RenderTexture.active = renderTexture;
				texture2D.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
				// Clearing targetTexture returns the camera to drawing on the screen.
				gameplay.Camera.targetTexture = null;
				RenderTexture.active = activeRenderTexture;
				Destroy(renderTexture);
				byte[] bytes = texture2D.EncodeToPNG();
				Destroy(texture2D);
				// A shot with the same size on the same day overwrites the earlier file.
				System.IO.File.WriteAllBytes(ScreenShotName(resWidth, resHeight), bytes);
				takeHiResShot = false;
			}
		}
	}
}
