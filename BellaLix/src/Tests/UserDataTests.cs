/*
 * Round-trips per-level user data. After all stored user data is cleared, a fresh LevelUserData
 * must read as zeros and be keyed by the level id. After values are set and saved, a new Get must
 * return those values.
 */
using BellaLix;

namespace BellaLix.Tests {
	public class UserDataTests:TestSystem.TestBehavior {
		protected string _levelId="level.user_info_test";

		protected override void Start() {
			base.Start();
	
			// Clearing first keeps the zero-default checks from seeing data saved by an earlier
			// run.
			UserDataSystem.UserDataManager.instance.DeleteAll();
	
			{
				var instance=LevelUserData.Get(_levelId);
				Assert(instance.starsEarned==0);
				Assert(instance.previousStarsEarned==0);
				Assert(instance.bestScoreCasual==0);
				Assert(instance.bestScoreMastery==0);
				Assert(instance.levelId==_levelId);
				Assert(instance.key==_levelId);
	
				instance.starsEarned=2;
				instance.previousStarsEarned=1;
				instance.bestScoreCasual=0.5f;
				instance.bestScoreMastery=0.4f;
	
				instance.Save();
			}
	
			{
				var instance=LevelUserData.Get(_levelId);
				Assert(instance.starsEarned==2);
				Assert(instance.previousStarsEarned==1);
				Assert(instance.bestScoreCasual==0.5f);
				Assert(instance.bestScoreMastery==0.4f);
			}

			Pass();
		}
	}
}
