/*
 * Counts distinct levels played toward a goal of 90, storing each seen level index in the
 * tracker's float list so that replays add no progress.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SDLAchievements
{
	/// <summary>
	/// Achievement that counts distinct levels played until the goal is reached
	/// </summary>
	public class AchievementSuperStar : AchievementTracker
	{
		public AchievementSuperStar() {
			ID = "globalsuperstar";	
			incremental = false;
		}
		
		
		public override void Init() {
			
			SetGoal(90);
			// The list must exist before base.Init() and any SendInfo call, since both read it.
			if (item.Etc == null) {
				item.Etc = new List<float>();	
			}
			base.Init();
		}
		
		public override void SendInfo(AchievementInfo.AchievementSendInfo info) {
			if (info.target == AchievementInfo.AchievementSendInfo.Target.LevelPlayed) {
				int currenLevelIndexGlobal = (int)info.arguments[0];
				// The int index widens to float for the lookup, so a replayed level is found and
				// skipped.
				if (!item.Etc.Contains(currenLevelIndexGlobal)) {
					item.Etc.Add(currenLevelIndexGlobal);
					IncreaseProgress(1);
					if (Debug.isDebugBuild) {
						Debug.Log("Achievement: AchievementSuperStar: " + GetProgress() + " / " +	GetGoal());
					}
				}
			}
		}
	}
}
