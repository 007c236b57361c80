// Stand-in for the DevExpress WinForms controls (a commercial suite that no registry here serves):
// only the types and members the code calls, built on System.Windows.Forms. Skins and appearance
// settings are kept but not drawn: the controls look like plain Windows Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        public static readonly UserLookAndFeel Default = new UserLookAndFeel();
        public bool UseWindowsXPTheme { get; set; }
        public LookAndFeelStyle Style { get; set; }
        public string SkinName { get; set; }
        public UserLookAndFeel ParentLookAndFeel { get; set; }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// Empty in this stub. In DevExpress, BonusSkins.Register adds the bonus skins so that a
        /// SkinName can name one. OfficeSkins.Register below is empty in the same way.
        /// </summary>
        public static void Register() { }
    }

    public static class OfficeSkins
    {
        public static void Register() { }
    }
}

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, Wrap, NoWrap }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, MiddleLeft, MiddleCenter, MiddleRight, BottomCenter }

    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel { ParentLookAndFeel = UserLookAndFeel.Default };
    }

    public class XtraUserControl : UserControl
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel { ParentLookAndFeel = UserLookAndFeel.Default };
    }

    public class SimpleButton : Button
    {
        private ImageLocation _imageLocation;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public ImageLocation ImageLocation
        {
            get { return _imageLocation; }
            set
            {
                _imageLocation = value;
                ImageAlign = value == ImageLocation.TopCenter ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft;
                TextAlign = value == ImageLocation.TopCenter ? ContentAlignment.BottomCenter : ContentAlignment.MiddleCenter;
            }
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    public class RepositoryItemTextEdit
    {
        private readonly TextBox _owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            _owner = owner;
        }

        public char PasswordChar { get { return _owner.PasswordChar; } set { _owner.PasswordChar = value; } }
    }

    /// <summary>A text box whose EditValue is its text.</summary>
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
            TextChanged += (sender, e) => EditValueChanged?.Invoke(this, e);
        }

        public RepositoryItemTextEdit Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    public class DateEdit : DateTimePicker
    {
        public DateEdit()
        {
            Format = DateTimePickerFormat.Short;
            ValueChanged += (sender, e) => EditValueChanged?.Invoke(this, e);
        }

        public event EventHandler EditValueChanged;

        public DateTime DateTime
        {
            get { return Value; }
            set { Value = value < MinDate ? MinDate : value; }
        }
    }

    public class RepositoryItemLookUpEdit
    {
        private readonly LookUpEdit _owner;
        private object _dataSource;
        private string _displayMember;
        private string _valueMember;

        public RepositoryItemLookUpEdit(LookUpEdit owner)
        {
            _owner = owner;
        }

        public object DataSource { get { return _dataSource; } set { _dataSource = value; _owner.Fill(); } }
        public string DisplayMember { get { return _displayMember; } set { _displayMember = value; _owner.Fill(); } }
        public string ValueMember { get { return _valueMember; } set { _valueMember = value; _owner.Fill(); } }
    }

    /// <summary>
    /// A drop-down list of the rows of its DataSource, showing DisplayMember; EditValue is the
    /// chosen row's ValueMember, and setting it chooses the row with that value.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly List<object> _values = new List<object>();

        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit(this);
            SelectedIndexChanged += (sender, e) => EditValueChanged?.Invoke(this, e);
        }

        public RepositoryItemLookUpEdit Properties { get; }
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return SelectedIndex < 0 ? null : _values[SelectedIndex]; }
            set
            {
                SelectedIndex = _values.FindIndex(v => value != null && Equals(Convert.ToString(v), Convert.ToString(value)));
            }
        }

        internal void Fill()
        {
            Items.Clear();
            _values.Clear();
            if (Properties.DataSource == null) return;
            var list = ListBindingHelper.GetList(Properties.DataSource) as IList;
            if (list == null) return;
            foreach (var item in list)
            {
                var properties = TypeDescriptor.GetProperties(item);
                var value = string.IsNullOrEmpty(Properties.ValueMember) ? item : properties[Properties.ValueMember]?.GetValue(item);
                var display = string.IsNullOrEmpty(Properties.DisplayMember) ? item : properties[Properties.DisplayMember]?.GetValue(item);
                _values.Add(value);
                Items.Add(Convert.ToString(display));
            }
        }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A tab page; PageVisible false takes it out of its tab control, true puts it back in its place.</summary>
    public class XtraTabPage : TabPage
    {
        private TabControl _owner;
        private int _index;
        private bool _pageVisible = true;

        public bool PageVisible
        {
            get { return _pageVisible; }
            set
            {
                if (value == _pageVisible) return;
                // DevExpress keeps a hidden page in TabPages and only hides its header. Here the
                // page leaves the collection, so TabPages.Count and the page indexes change while
                // it is hidden, and the saved index is clamped when the page returns.
                if (!value && Parent is TabControl tabs)
                {
                    _owner = tabs;
                    _index = tabs.TabPages.IndexOf(this);
                    tabs.TabPages.Remove(this);
                }
                else if (value && _owner != null)
                {
                    _owner.TabPages.Insert(Math.Min(_index, _owner.TabPages.Count), this);
                }
                _pageVisible = value;
            }
        }
    }
}

namespace DevExpress.XtraEditors
{
    public class PictureEdit : PictureBox
    {
        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            BorderStyle = BorderStyle.FixedSingle;
        }
    }
}
