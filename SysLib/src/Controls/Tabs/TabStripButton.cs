using System.Drawing;
using System.Windows.Forms;

namespace SysLib.Controls.Tabs
{
	/// <summary>
	/// A tab of a TabStrip: a button that shows as pressed while it is the selected tab, with its
	/// own font and text colour when selected and a text colour under the mouse.
	/// </summary>
	public class TabStripButton : ToolStripButton
	{
		private bool _isSelected;
		private Font _selectedFont;
		private Font _normalFont;
		private Color _normalForeColor = Color.Empty;
		private bool _hot;

		public TabStripButton()
		{
			HotTextColor = SystemColors.ControlText;
			SelectedTextColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Whether this is the selected tab of its strip.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				Checked = value;
				ApplyLook();
			}
		}

		/// <summary>
		/// Text colour under the mouse.
		/// </summary>
		public Color HotTextColor { get; set; }

		/// <summary>
		/// Text colour while selected.
		/// </summary>
		public Color SelectedTextColor { get; set; }

		/// <summary>
		/// Font while selected; null keeps the button's font.
		/// </summary>
		public Font SelectedFont
		{
			get { return _selectedFont; }
			set { _selectedFont = value; ApplyLook(); }
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			_hot = true;
			ApplyLook();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			_hot = false;
			ApplyLook();
			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Puts on the selected font and colour while selected, the hot colour under the mouse, and
		/// the button's own font and colour otherwise.
		/// </summary>
		private void ApplyLook()
		{
			if (_normalForeColor == Color.Empty) _normalForeColor = ForeColor;
			if (_normalFont == null) _normalFont = Font;
			Font font = (_isSelected && _selectedFont != null) ? _selectedFont : _normalFont;
			Color color = _isSelected ? SelectedTextColor : (_hot ? HotTextColor : _normalForeColor);
			if (!font.Equals(Font)) Font = font;
			if (color != ForeColor) ForeColor = color;
		}

		protected override void OnClick(System.EventArgs e)
		{
			TabStrip strip = Owner as TabStrip;
			if (strip != null) strip.SelectedTab = this;
			base.OnClick(e);
		}
	}
}
