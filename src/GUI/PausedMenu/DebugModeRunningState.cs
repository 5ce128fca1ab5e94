/*
 * Extends the normal running state with an on-screen FPS counter and a fixed build label, both
 * drawn with IMGUI. A new pair of helpers is created and positioned each time this state is
 * entered. Update advances only the FPS counter before the base update, and Render draws both
 * before the base render.
 */
using UnityEngine;
namespace Assets.Scripts.GUI.PausedMenu
{
    class DebugModeRunningState : RunningState
    {
        private FPS fpsManager;
		private GameInfo gameInfoManager;
        public DebugModeRunningState(PauseMenuManager manager): base(manager)
        {
            this.fpsManager = new FPS();
			this.gameInfoManager = new GameInfo();
            this.fpsManager.Start();
			this.gameInfoManager.Start();
        }

        public override IMenuState Update()
        {
            this.fpsManager.Update();
            return base.Update();
        }

        public override void Render()
        {
            this.fpsManager.Render();
			this.gameInfoManager.Render();
            base.Render();
        }

		private class GameInfo {
			private static string versionInfo = "MobileAlronia Build 9";

			private int x, y;

			private readonly int height = 20, width = 200;

			private bool visible = true;

			public void Start() {
				// Positions come from the screen size at construction; at 1920×1080 the label sits
				// at x = 96, y = 1026, near the bottom left.
				this.x = (int) (Screen.width * 0.05f);
				this.y = (int) (Screen.height * 0.95f);
			}

			public void Render() {
				if (this.visible) {
					UnityEngine.GUI.Label(new Rect(x, y, width, height), versionInfo);
				}
			}

			public void SetVisible(bool visible) {
				this.visible = visible;
			}
		}

        private class FPS
        {
			private static readonly float UPDATE_INTERVAL = 0.5f;

            private double lastInterval;
            private int frames;
            private float fps;
            private int x, y;

            private readonly int height = 20, width = 80;

            private bool visible = true;

            public void Start()
            {
                this.lastInterval = Time.realtimeSinceStartup;
                this.frames = 0;
                // 85% of the width puts the counter near the bottom right, for example x = 1632 on
                // a 1920-wide screen.
                this.x = (int)(Screen.width * 0.85f);
                this.y = (int)(Screen.height*0.95f);
            }

            public void Update()
            {
                ++frames;
                float timeNow = Time.realtimeSinceStartup;
                // Uses real time, so the rate is measured regardless of Time.timeScale. About
                // every half second, fps is the frames counted since the last sample divided by
                // the elapsed time: 30 frames over 0.52 s gives about 57.69.
                if(timeNow > this.lastInterval + UPDATE_INTERVAL)
                {
                    this.fps = (float)(frames / (timeNow - this.lastInterval));
                    this.frames = 0;
                    this.lastInterval = timeNow;
                }
            }

            public void Render()
            {
                if(this.visible)
                {
                    UnityEngine.GUI.Label(new Rect(this.x, this.y, this.width, this.height), "FPS: "+this.fps.ToString("f2"));
                }
            }

            public void SetVisible(bool visible)
            {
                this.visible = visible;
            }
        }

    }
}
