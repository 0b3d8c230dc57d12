using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysLib.Controls
{
	/// <summary>
	/// Menu skin of a vtExtender. None leaves drop-down menus in the system look; every other
	/// style draws them in the extender's menu colours.
	/// </summary>
	public enum MenuType
	{
		/// <summary>
		/// System look
		/// </summary>
		None,
		/// <summary>
		/// Default skin
		/// </summary>
		Default,
		/// <summary>
		/// Visual Studio skin
		/// </summary>
		VisualStudio,
		/// <summary>
		/// Graphite skin
		/// </summary>
		Graphite,
		/// <summary>
		/// Carbon skin
		/// </summary>
		Carbon,
		/// <summary>
		/// Extended skin
		/// </summary>
		Extended,
		/// <summary>
		/// Professional skin
		/// </summary>
		Professional
	}

	/// <summary>
	/// Skins tool strips: the strips added draw their background, borders, buttons, texts, arrows,
	/// separators and drop-down menus in the colours set here, and strips given custom tool tips
	/// show a titled, gradient tool tip with an optional icon for each item.
	/// </summary>
	public class vtExtender : IDisposable
	{
		#region Fields
		private readonly List<ToolStrip> _strips = new List<ToolStrip>();
		private readonly List<ToolStrip> _tipStrips = new List<ToolStrip>();
		private readonly Dictionary<ToolStripItem, string> _titles = new Dictionary<ToolStripItem, string>();
		private readonly vtRenderer _renderer;
		private ToolTip _toolTip;
		private Timer _tipTimer;
		private ToolStripItem _tipItem;
		private ToolStrip _tipStrip;
		private bool _disposed;
		#endregion

		/// <summary>
		/// Creates an extender with the system colours.
		/// </summary>
		public vtExtender()
		{
			_renderer = new vtRenderer(this);
			MenuStyle = MenuType.Default;
			MenuBackGroundColor = SystemColors.Menu;
			MenuForeColor = SystemColors.MenuText;
			MenuFocusedForeColor = SystemColors.HighlightText;
			MenuItemForeColor = SystemColors.MenuText;
			MenuItemFocusedForeColor = SystemColors.HighlightText;
			MenuImageMarginGradientBegin = SystemColors.Control;
			MenuImageMarginGradientEnd = SystemColors.Control;
			ButtonBorderColor = SystemColors.Highlight;
			ButtonGradientBegin = SystemColors.ControlLightLight;
			ButtonGradientEnd = SystemColors.ControlDark;
			ButtonForeColor = SystemColors.ControlText;
			ButtonFocusedForeColor = SystemColors.ControlText;
			DropArrowColor = SystemColors.ControlText;
			SeperatorInnerColor = SystemColors.ControlLightLight;
			SeperatorOuterColor = SystemColors.ControlDark;
			MenuStripBorderColor = SystemColors.ControlDark;
			ToolStripBorderColor = SystemColors.ControlDark;
			StatusStripBorderColor = SystemColors.ControlDark;
			ToolTipGradientBegin = SystemColors.Info;
			ToolTipGradientEnd = SystemColors.Info;
			ToolTipForeColor = SystemColors.InfoText;
			ToolTipDelayTime = 500;
			ToolTipVisibleTime = 5000;
			ToolTipCustomIconSize = new Size(16, 16);
		}

		#region Properties
		public MenuType MenuStyle { get; set; }
		public Blend ToolStripGradientBlend { get; set; }
		public Blend StatusStripGradientBlend { get; set; }
		public Blend MenuStripGradientBlend { get; set; }
		public Color MenuBackGroundColor { get; set; }
		public Color MenuForeColor { get; set; }
		public Color MenuFocusedForeColor { get; set; }
		public Color MenuItemForeColor { get; set; }
		public Color MenuItemFocusedForeColor { get; set; }
		public Color MenuImageMarginGradientBegin { get; set; }
		public Color MenuImageMarginGradientEnd { get; set; }
		public Color ButtonBorderColor { get; set; }
		public Color ButtonGradientBegin { get; set; }
		public Color ButtonGradientEnd { get; set; }
		public Color ButtonForeColor { get; set; }
		public Color ButtonFocusedForeColor { get; set; }
		public Color DropArrowColor { get; set; }
		public Color SeperatorInnerColor { get; set; }
		public Color SeperatorOuterColor { get; set; }
		public Color MenuStripBorderColor { get; set; }
		public Color ToolStripBorderColor { get; set; }
		public Color StatusStripBorderColor { get; set; }
		public Color ToolTipGradientBegin { get; set; }
		public Color ToolTipGradientEnd { get; set; }
		public Color ToolTipForeColor { get; set; }
		/// <summary>
		/// Milliseconds the mouse rests on an item before its tool tip shows.
		/// </summary>
		public int ToolTipDelayTime { get; set; }
		/// <summary>
		/// Milliseconds a tool tip stays shown.
		/// </summary>
		public int ToolTipVisibleTime { get; set; }
		/// <summary>
		/// Shows the icon GetImageAspect returns in tool tips.
		/// </summary>
		public bool ToolTipUseIcon { get; set; }
		public bool ToolTipUseCustomIconSize { get; set; }
		public Size ToolTipCustomIconSize { get; set; }
		/// <summary>
		/// Gives the icon of a tool tip from its title and text.
		/// </summary>
		public Func<string, string, Image> GetImageAspect { get; set; }
		#endregion

		#region Strips
		/// <summary>
		/// Skins a strip.
		/// </summary>
		public void Add(ToolStrip strip)
		{
			if (strip == null || _strips.Contains(strip)) return;
			_strips.Add(strip);
			strip.Renderer = _renderer;
		}

		/// <summary>
		/// Shows the extender's tool tips, instead of the strip's own, on the strip's items.
		/// </summary>
		public void UseCustomToolTips(ToolStrip strip)
		{
			if (strip == null || _tipStrips.Contains(strip)) return;
			EnsureToolTip();
			_tipStrips.Add(strip);
			strip.ShowItemToolTips = false;
			strip.MouseMove += new MouseEventHandler(Strip_MouseMove);
			strip.MouseLeave += new EventHandler(Strip_MouseLeave);
		}

		/// <summary>
		/// Sets the title shown above an item's tool tip text.
		/// </summary>
		public void ToolTipTitle(ToolStripItem item, string title)
		{
			if (item == null) return;
			_titles[item] = title;
		}
		#endregion

		#region Tool tips
		private void EnsureToolTip()
		{
			if (_toolTip != null) return;
			_toolTip = new ToolTip();
			_toolTip.OwnerDraw = true;
			_toolTip.Popup += new PopupEventHandler(ToolTip_Popup);
			_toolTip.Draw += new DrawToolTipEventHandler(ToolTip_Draw);
			_tipTimer = new Timer();
			_tipTimer.Tick += new EventHandler(TipTimer_Tick);
		}

		private void Strip_MouseMove(object sender, MouseEventArgs e)
		{
			ToolStrip strip = (ToolStrip)sender;
			ToolStripItem item = strip.GetItemAt(e.Location);
			if (item == _tipItem) return;
			HideTip();
			_tipItem = item;
			_tipStrip = strip;
			if (item == null) return;
			_tipTimer.Interval = Math.Max(1, ToolTipDelayTime);
			_tipTimer.Start();
		}

		private void Strip_MouseLeave(object sender, EventArgs e)
		{
			HideTip();
			_tipItem = null;
		}

		private void HideTip()
		{
			if (_tipTimer != null) _tipTimer.Stop();
			if (_toolTip != null && _tipStrip != null && !_tipStrip.IsDisposed) _toolTip.Hide(_tipStrip);
		}

		private void TipTimer_Tick(object sender, EventArgs e)
		{
			_tipTimer.Stop();
			ToolStripItem item = _tipItem;
			if (item == null || _tipStrip == null || _tipStrip.IsDisposed) return;
			string text = item.ToolTipText ?? string.Empty;
			if (text.Length == 0 && GetTitle(item).Length == 0) return;
			// The tool tip shows below the item.
			Point at = new Point(item.Bounds.Left, item.Bounds.Bottom + 2);
			_toolTip.Show(text.Length == 0 ? " " : text, _tipStrip, at, Math.Max(1, ToolTipVisibleTime));
		}

		private string GetTitle(ToolStripItem item)
		{
			string title;
			return (item != null && _titles.TryGetValue(item, out title) && title != null) ? title : string.Empty;
		}

		private Image GetTipIcon(string title, string text)
		{
			if (!ToolTipUseIcon || GetImageAspect == null) return null;
			return GetImageAspect(title, text);
		}

		private Size IconSize(Image icon)
		{
			if (icon == null) return Size.Empty;
			return ToolTipUseCustomIconSize ? ToolTipCustomIconSize : icon.Size;
		}

		private void ToolTip_Popup(object sender, PopupEventArgs e)
		{
			string title = GetTitle(_tipItem);
			string text = (_tipItem == null) ? string.Empty : (_tipItem.ToolTipText ?? string.Empty);
			Font font = SystemFonts.StatusFont ?? Control.DefaultFont;
			using (Font bold = new Font(font, FontStyle.Bold))
			{
				Size titleSize = TextRenderer.MeasureText(title, bold);
				Size textSize = TextRenderer.MeasureText(text, font);
				Size icon = IconSize(GetTipIcon(title, text));
				int width = Math.Max(titleSize.Width, textSize.Width + (icon.Width > 0 ? icon.Width + 6 : 0)) + 12;
				int height = (title.Length > 0 ? titleSize.Height + 4 : 0) + Math.Max(textSize.Height, icon.Height) + 10;
				e.ToolTipSize = new Size(width, height);
			}
		}

		private void ToolTip_Draw(object sender, DrawToolTipEventArgs e)
		{
			string title = GetTitle(_tipItem);
			string text = (_tipItem == null) ? string.Empty : (_tipItem.ToolTipText ?? string.Empty);
			Rectangle bounds = e.Bounds;
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, ToolTipGradientBegin, ToolTipGradientEnd, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(brush, bounds);
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

			Font font = SystemFonts.StatusFont ?? Control.DefaultFont;
			int y = bounds.Y + 5;
			if (title.Length > 0)
			{
				using (Font bold = new Font(font, FontStyle.Bold))
				{
					TextRenderer.DrawText(e.Graphics, title, bold, new Point(bounds.X + 6, y), ToolTipForeColor);
					y += TextRenderer.MeasureText(title, bold).Height + 4;
				}
			}
			int x = bounds.X + 6;
			Image icon = GetTipIcon(title, text);
			if (icon != null)
			{
				Size size = IconSize(icon);
				e.Graphics.DrawImage(icon, new Rectangle(x, y, size.Width, size.Height));
				x += size.Width + 6;
			}
			TextRenderer.DrawText(e.Graphics, text, font, new Point(x, y), ToolTipForeColor);
		}
		#endregion

		#region IDisposable
		/// <summary>
		/// Gives the strips back their own look and tool tips.
		/// </summary>
		public void Dispose()
		{
			if (_disposed) return;
			_disposed = true;
			HideTip();
			foreach (ToolStrip strip in _tipStrips)
			{
				strip.MouseMove -= new MouseEventHandler(Strip_MouseMove);
				strip.MouseLeave -= new EventHandler(Strip_MouseLeave);
				if (!strip.IsDisposed) strip.ShowItemToolTips = true;
			}
			foreach (ToolStrip strip in _strips)
			{
				if (!strip.IsDisposed && strip.Renderer == _renderer) strip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
			}
			_tipStrips.Clear();
			_strips.Clear();
			_titles.Clear();
			if (_tipTimer != null) _tipTimer.Dispose();
			if (_toolTip != null) _toolTip.Dispose();
			_tipTimer = null;
			_toolTip = null;
		}
		#endregion

		#region Renderer
		/// <summary>
		/// Draws the strips in the extender's colours.
		/// </summary>
		private class vtRenderer : ToolStripProfessionalRenderer
		{
			private readonly vtExtender _owner;

			public vtRenderer(vtExtender owner)
			{
				_owner = owner;
				RoundedEdges = false;
			}

			private bool SkinsMenus
			{
				get { return _owner.MenuStyle != MenuType.None; }
			}

			private Blend BlendOf(ToolStrip strip)
			{
				if (strip is StatusStrip) return _owner.StatusStripGradientBlend;
				if (strip is MenuStrip) return _owner.MenuStripGradientBlend;
				return _owner.ToolStripGradientBlend;
			}

			private Color BorderOf(ToolStrip strip)
			{
				if (strip is StatusStrip) return _owner.StatusStripBorderColor;
				if (strip is MenuStrip) return _owner.MenuStripBorderColor;
				return _owner.ToolStripBorderColor;
			}

			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				ToolStrip strip = e.ToolStrip;
				Rectangle bounds = new Rectangle(Point.Empty, strip.Size);
				if (strip is ToolStripDropDown)
				{
					if (!SkinsMenus)
					{
						base.OnRenderToolStripBackground(e);
						return;
					}
					using (Brush brush = new SolidBrush(_owner.MenuBackGroundColor))
						e.Graphics.FillRectangle(brush, bounds);
					return;
				}
				if (strip.BackgroundImage != null)
				{
					e.Graphics.DrawImage(strip.BackgroundImage, bounds);
					return;
				}
				if (bounds.Width <= 0 || bounds.Height <= 0) return;
				using (LinearGradientBrush brush = new LinearGradientBrush(bounds, ControlPaint.LightLight(strip.BackColor), ControlPaint.Dark(strip.BackColor, 0.05f), LinearGradientMode.Vertical))
				{
					Blend blend = BlendOf(strip);
					if (blend != null) brush.Blend = blend;
					e.Graphics.FillRectangle(brush, bounds);
				}
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
				if (e.ToolStrip is ToolStripDropDown && !SkinsMenus)
				{
					base.OnRenderToolStripBorder(e);
					return;
				}
				Rectangle bounds = new Rectangle(Point.Empty, e.ToolStrip.Size);
				Color color = (e.ToolStrip is ToolStripDropDown) ? _owner.MenuStripBorderColor : BorderOf(e.ToolStrip);
				using (Pen pen = new Pen(color))
					e.Graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
			}

			private void RenderItemBackground(ToolStripItemRenderEventArgs e, bool active)
			{
				if (!active) return;
				Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
				if (bounds.Width <= 0 || bounds.Height <= 0) return;
				using (LinearGradientBrush brush = new LinearGradientBrush(bounds, _owner.ButtonGradientBegin, _owner.ButtonGradientEnd, LinearGradientMode.Vertical))
					e.Graphics.FillRectangle(brush, bounds);
				using (Pen pen = new Pen(_owner.ButtonBorderColor))
					e.Graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
			}

			protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
			{
				ToolStripButton button = e.Item as ToolStripButton;
				RenderItemBackground(e, e.Item.Selected || e.Item.Pressed || (button != null && button.Checked));
			}

			protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
			{
				RenderItemBackground(e, e.Item.Selected || e.Item.Pressed);
			}

			protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
			{
				RenderItemBackground(e, e.Item.Selected || e.Item.Pressed);
				ToolStripSplitButton split = e.Item as ToolStripSplitButton;
				if (split != null)
					DrawArrow(new ToolStripArrowRenderEventArgs(e.Graphics, split, split.DropDownButtonBounds, _owner.DropArrowColor, ArrowDirection.Down));
			}

			protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
			{
				if (!SkinsMenus)
				{
					base.OnRenderMenuItemBackground(e);
					return;
				}
				RenderItemBackground(e, e.Item.Selected || e.Item.Pressed);
			}

			protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
			{
				bool active = e.Item.Selected || e.Item.Pressed;
				if (e.Item is ToolStripMenuItem)
				{
					if (SkinsMenus)
					{
						if (e.Item.IsOnDropDown)
							e.TextColor = active ? _owner.MenuItemFocusedForeColor : _owner.MenuItemForeColor;
						else
							e.TextColor = active ? _owner.MenuFocusedForeColor : _owner.MenuForeColor;
					}
				}
				else if (!(e.Item is ToolStripStatusLabel) && !(e.Item is ToolStripLabel))
				{
					e.TextColor = active ? _owner.ButtonFocusedForeColor : _owner.ButtonForeColor;
				}
				base.OnRenderItemText(e);
			}

			protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
			{
				e.ArrowColor = _owner.DropArrowColor;
				base.OnRenderArrow(e);
			}

			protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
			{
				Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
				using (Pen outer = new Pen(_owner.SeperatorOuterColor))
				using (Pen inner = new Pen(_owner.SeperatorInnerColor))
				{
					if (e.Vertical)
					{
						int x = bounds.Width / 2;
						e.Graphics.DrawLine(outer, x, 3, x, bounds.Height - 4);
						e.Graphics.DrawLine(inner, x + 1, 3, x + 1, bounds.Height - 4);
					}
					else
					{
						int y = bounds.Height / 2;
						e.Graphics.DrawLine(outer, 3, y, bounds.Width - 4, y);
						e.Graphics.DrawLine(inner, 3, y + 1, bounds.Width - 4, y + 1);
					}
				}
			}

			protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
			{
				if (!SkinsMenus || e.AffectedBounds.Width <= 0 || e.AffectedBounds.Height <= 0)
				{
					base.OnRenderImageMargin(e);
					return;
				}
				using (LinearGradientBrush brush = new LinearGradientBrush(e.AffectedBounds, _owner.MenuImageMarginGradientBegin, _owner.MenuImageMarginGradientEnd, LinearGradientMode.Horizontal))
					e.Graphics.FillRectangle(brush, e.AffectedBounds);
			}
		}
		#endregion
	}
}
