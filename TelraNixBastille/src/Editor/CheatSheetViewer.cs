/*
 * Editor control that shows a CheatSheet as a gold title, a grey subtitle and a fixed set of rows,
 * one CheatSheetElementViewer per element. Setting CheatSheet or calling Refresh only raises a
 * flag. The actual rebuild happens on the next Update, which clears every row, assigns elements to
 * rows in list order while skipping repeats, and refreshes all rows. Positions are recomputed
 * whenever the control moves.
 */
using System.Collections.Generic;
using TelraNix.Bastille.UI;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Graphics;

namespace TelraNix.Bastille.Editor
{
    internal class CheatSheetViewer : Control
    {
        /// <summary>
        /// Rows sit two LineSpacing apart, so each element takes 44 pixels vertically.
        /// </summary>
        public static readonly int LineSpacing = 22;

        private readonly CheatSheetElementViewer[] Viewers;
        private readonly Graphics.TextSprite HeaderTextSprite;
        private readonly Graphics.TextSprite SubtitleTextSprite;
        /// <summary>
        /// Maps each element to the row showing it. During a rebuild it is used to skip an element
        /// listed twice.
        /// </summary>
        private Dictionary<CheatSheetElement, CheatSheetElementViewer> _elementViewerTable = new Dictionary<CheatSheetElement, CheatSheetElementViewer>();
        private bool _refreshNeeded;
        
        #region Properties

        /// <summary>
        /// The CheatSheet object to show (auto Refresh)
        /// </summary>
        public CheatSheet CheatSheet
        { 
            get { return _cheatSheet; }
            set
            {
                // Assigning the same instance does nothing, so edits inside an already shown sheet
                // need an explicit Refresh.
                if (_cheatSheet == value)
                    return;

                _cheatSheet = value;
                _refreshNeeded = true;
            }
        }

        private CheatSheet _cheatSheet;

        #endregion

        #region Constructor

        public CheatSheetViewer()
        {
            // This is a fixed pool of nine rows, filled by index during the rebuild, so a sheet
            // must hold at most nine distinct elements.
            Viewers = new CheatSheetElementViewer[9];
            for (int i = 0; i < Viewers.Length; i++)
            {
                Viewers[i] = new CheatSheetElementViewer();
                Viewers[i].Visible = true;
                AddChildControl(Viewers[i]);
            }

            HeaderTextSprite = Scribe.CreateTextSprite(Fonts.TinyFont);
            HeaderTextSprite.DrawColor = Color.Gold;
            SubtitleTextSprite = Scribe.CreateTextSprite(Fonts.TinyFont);
            SubtitleTextSprite.DrawColor = Color.LightGray;

            // The height is nine row heights plus two LineSpacing for the title and subtitle.
            SetSize(Viewers[0].Width, Viewers.Length * Viewers[0].Height + LineSpacing * 2);
        }

        #endregion

        protected override void OnPositionChanged()
        {
            base.OnPositionChanged();

            HeaderTextSprite.DrawPosition = new PointPx(TopLeftPosition.X, TopLeftPosition.Y);
            // The subtitle sits LineSpacing plus 16 pixels, which is 38 pixels, below the title.
            SubtitleTextSprite.DrawPosition = new PointPx(TopLeftPosition.X, TopLeftPosition.Y + LineSpacing + 16);

            for (int i = 0; i < Viewers.Length; i++)
            {
                // Row i starts 44*(i+1) pixels down, so row 0 is at 44 and row 8 is at 396, below
                // both text lines.
                int offsetY = i * LineSpacing * 2 + LineSpacing * 2;
                Viewers[i].TopLeftPosition = new PointPx(TopLeftPosition.X, offsetY + TopLeftPosition.Y);
            }
        }

        /// <summary>
        /// Causes the CheatSheet to Refresh
        /// </summary>
        public void Refresh()
        {
            _refreshNeeded = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (_refreshNeeded)
            {
                // Clear old viewer mappings...
                foreach (CheatSheetElementViewer e in Viewers)
                    e.MyElement = null;
                // Rows are cleared before reassignment so that rows beyond the new element count
                // show nothing.
                _elementViewerTable.Clear();

                if (CheatSheet != null)
                {
                    // Refresh all...
                    HeaderTextSprite.Text = _cheatSheet.TitleText;
                    SubtitleTextSprite.Text = _cheatSheet.SubtitleText;
                    int j = 0;

                    foreach (CheatSheetElement element in CheatSheet.ElementTable)
                    {
                        if (!_elementViewerTable.ContainsKey(element))
                        {
                            _elementViewerTable[element] = Viewers[j];
                            Viewers[j].MyElement = element;
                            // Gamepad display is sampled only here, so after a switch of input
                            // device the rows keep the old choice until the next Refresh.
                            Viewers[j].ShowGamepadButton = User.PlayerOneController.IsUsingGamepad;
                            j++;
                        }
                    }

                    // Every row refreshes, including rows left without an element.
                    foreach (CheatSheetElementViewer viewer in Viewers)
                        viewer.Refresh();
                }

                // The flag is cleared even when CheatSheet is null, in which case all rows stay
                // empty.
                _refreshNeeded = false;
            }

            base.Update(gameTime);
        }
 
        protected override void DrawMe(RenderGroup rg)
        {
            // Title and subtitle are drawn before the child rows, which are drawn by base.DrawMe.
            HeaderTextSprite.Draw(rg);
            SubtitleTextSprite.Draw(rg);
            base.DrawMe(rg);
        }
    }
}
