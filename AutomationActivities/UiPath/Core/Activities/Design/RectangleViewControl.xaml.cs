/*
 * Edits an InArgument<Rectangle> on a workflow model item through four text coordinates. On load
 * it reads the property named by ArgumentName and parses a single Rectangle.FromLTRB(...) call in
 * its expression text into Left, Top, Right and Bottom. It parses again whenever the model item
 * reports a change to that property. When bound data is transferred, the four values are sanitised
 * and turned into a new argument that is written back to the same property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Activities.Presentation.Model;
using System.Runtime;
using System.Drawing;
using System.Activities.Presentation.Expressions;
using System.Activities.Expressions;
using System.Activities;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Interaction logic for RectangleViewControl.xaml
    /// </summary>
    public partial class RectangleViewControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly DependencyProperty ArgumentNameProperty =
            DependencyProperty.Register("ArgumentName", typeof(string), typeof(RectangleViewControl));

        public string ArgumentName
        {
            get
            {
                return (string)this.GetValue(ArgumentNameProperty);
            }
            set
            {
                this.SetValue(ArgumentNameProperty, value);
            }
        }

        public static readonly DependencyProperty ModelItemProperty =
            DependencyProperty.Register("ModelItem", typeof(ModelItem), typeof(RectangleViewControl));
        public ModelItem ModelItem
        {
            get
            {
                return (ModelItem)this.GetValue(ModelItemProperty);
            }
            set
            {
                this.SetValue(ModelItemProperty, value);
            }
        }

        /// <summary>
        /// Each coordinate is held as text: it is whatever appeared between the commas of the
        /// expression, which need not be a number.
        /// </summary>
        private string _left;
        public string Left
        {
            get
            {
                return _left;
            }
            set
            {
                SetIfChanged(value, ref _left);
            }
        }

        private string _top;
        public string Top
        {
            get
            {
                return _top;
            }
            set
            {
                SetIfChanged(value, ref _top);
            }
        }

        private string _right;
        public string Right
        {
            get
            {
                return _right;
            }
            set
            {
                SetIfChanged(value, ref _right);
            }
        }

        private string _bottom;
        public string Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                SetIfChanged(value, ref _bottom);
            }
        }

        /// <summary>
        /// Compares with the default equality comparer and, only on a change, stores the value and
        /// raises PropertyChanged with the caller's property name; setting Left from "10" to "10"
        /// raises nothing and returns false.
        /// </summary>
        private bool SetIfChanged<T>(T newValue, ref T field, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }
            field = newValue;
            OnNotifyPropertyChanged(propertyName);
            return true;
        }

        private void OnNotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public RectangleViewControl()
        {
            InitializeComponent();
            // ModelItem and ArgumentName are captured before DataContext becomes this control and
            // then written back. Any binding on them that resolved against the old DataContext
            // would otherwise re-resolve against the control and lose the supplied values.
            Loaded += (s, a) =>
            {
                var store = ModelItem;
                var argName = ArgumentName;
                DataContext = this;
                ModelItem = store;
                ArgumentName = argName;

                SetCoordinates();
                ModelItem.PropertyChanged += ModelItemPropertyChanged;
            };

            // Detaches the handler attached on load, so the model item stops calling into an
            // unloaded control.
            Unloaded += (s, a) => ModelItem.PropertyChanged -= ModelItemPropertyChanged;
        }

        private void EmptyCoordinates()
        {
            Top = null;
            Left = Right = Bottom = null;
        }

        /// <summary>
        /// For the expression text "Rectangle.FromLTRB(10, 20, 110, 220)", the text between the
        /// parentheses is "10, 20, 110, 220", and the four fields become "10", "20", "110" and
        /// "220". An empty or missing expression, or anything that is not an
        /// InArgument&lt;Rectangle&gt;, clears all four fields.
        /// </summary>
        private void SetCoordinates()
        {
            var arg = ModelItem.Properties[ArgumentName]?.Value?.GetCurrentValue() as InArgument<Rectangle>;
            var expr = arg?.Expression as ITextExpression;
            if (string.IsNullOrWhiteSpace(expr?.ExpressionText))
            {
                EmptyCoordinates();
                return;
            }

            var text = expr.ExpressionText;
            var coordsString = "";

            if (text.Contains("Rectangle.FromLTRB"))
            {
                // The text must contain exactly one '(' and one ')', so any nested call inside the
                // arguments leaves coordsString empty.
                if (text.Count(c => c == '(') == 1 && text.Count(c => c == ')') == 1)
                {
                    var start = text.IndexOf('(');
                    var end = text.IndexOf(')');
                    if (end > start + 1)
                    {
                        coordsString = text.Substring(start + 1, (end - start - 1));
                    }
                }
            }

            // Splitting an empty string yields one element, so every failed match above reaches
            // the length check and clears the fields.
            var coords = coordsString.Split(',');

            if (coords.Length != 4)
            {
                EmptyCoordinates();
                return;
            }

            Left = coords[0].Trim();
            Top = coords[1].Trim();
            Right = coords[2].Trim();
            Bottom = coords[3].Trim();
        }

        private void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ArgumentName)
            {
                SetCoordinates();
            }
        }

        /// <summary>
        /// Text that parses as an int is kept, trimmed; for example, " 7 " becomes "7". Null, "abc"
        /// or "1.5" become "0", so the rectangle built below always gets four integer strings.
        /// </summary>
        string GetText(string str)
        {
            if (int.TryParse(str, out var value))
            {
                return str.Trim();
            }

            return "0";
        }

        /// <summary>
        /// Rebuilds the argument from all four current values and replaces the model property. That
        /// change can reach ModelItemPropertyChanged and parse the new text again, and SetIfChanged
        /// keeps unchanged fields silent.
        /// </summary>
        private void TextUpdated(object sender, DataTransferEventArgs e)
        {
            var newRectangle = AnchorUtils.GetRectangleArgument(
                GetText(Left),
                GetText(Top),
                GetText(Right),
                GetText(Bottom));

            ModelItem.Properties[ArgumentName].SetValue(newRectangle);
        }
    }
}
