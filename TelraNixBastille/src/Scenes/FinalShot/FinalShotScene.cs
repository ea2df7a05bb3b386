using Microsoft.Xna.Framework;
using TelraNix.Bastille.UI;

namespace TelraNix.Bastille.Scenes.FinalShot
{
	/// <summary>
	/// The ending: the tower collapses, then the play statistics of the finished game fade in.
	/// </summary>
	class FinalShotScene : Control
	{
		private readonly Tower _tower;
		private readonly PlayStatisticsScene _statistics;
		private bool _statisticsShown;

		public FinalShotScene()
		{
			_tower = new Tower(new ParallaxProvider());
			AddChildControl(_tower);
			_statistics = new PlayStatisticsScene();
			_statistics.Enabled = false;
			AddChildControl(_statistics);
			_tower.BeginFall();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			if (!_statisticsShown && _tower.IsCompletelyCrumbled)
			{
				_statisticsShown = true;
				// The statistics fade in from black, so the tower is gone when they show.
				_tower.Visible = false;
				_statistics.Focus();
			}
		}
	}
}
