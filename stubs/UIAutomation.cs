// Stand-in for System.Windows.Automation (UIAutomationClient/UIAutomationTypes), which Mono does
// not have. Only what クイックファイルアクセスForm calls. It works on this process's WinForms
// controls: FromHandle is the control with that handle, its descendants are its child controls,
// a ListBox is a List whose items are ListItems, Name is a control's AccessibleName (or Text) and
// an item's text, AutomationId is a control's Name, and a ListItem has a ValuePattern whose Value
// is its text. It only reads the controls, so it may be called from a worker thread.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Automation
{
    public enum TreeScope
    {
        Descendants = 4
    }

    public class AutomationProperty
    {
        internal readonly Func<AutomationElement, object> Read;

        internal AutomationProperty(Func<AutomationElement, object> read)
        {
            Read = read;
        }
    }

    public class AutomationPattern
    {
    }

    public class ControlType
    {
        public static readonly ControlType List = new ControlType();
        public static readonly ControlType ListItem = new ControlType();
    }

    public abstract class Condition
    {
        internal abstract bool Matches(AutomationElement element);
    }

    public class PropertyCondition : Condition
    {
        private readonly AutomationProperty property;
        private readonly object value;

        public PropertyCondition(AutomationProperty property, object value)
        {
            this.property = property;
            this.value = value;
        }

        internal override bool Matches(AutomationElement element)
        {
            return Equals(property.Read(element), value);
        }
    }

    public class OrCondition : Condition
    {
        private readonly Condition[] conditions;

        public OrCondition(params Condition[] conditions)
        {
            this.conditions = conditions;
        }

        internal override bool Matches(AutomationElement element)
        {
            return conditions.Any(condition => condition.Matches(element));
        }
    }

    public class ValuePattern
    {
        public static readonly AutomationPattern Pattern = new AutomationPattern();

        public struct ValuePatternInformation
        {
            public string Value { get; internal set; }
        }

        public ValuePatternInformation Current { get; }

        internal ValuePattern(string value)
        {
            Current = new ValuePatternInformation { Value = value };
        }
    }

    /// <summary>
    /// Only enumerates, unlike System.Windows.Automation's AutomationElementCollection, which also
    /// has Count, an indexer and CopyTo.
    /// </summary>
    public class AutomationElementCollection : IEnumerable
    {
        private readonly List<AutomationElement> elements;

        internal AutomationElementCollection(List<AutomationElement> elements)
        {
            this.elements = elements;
        }

        public IEnumerator GetEnumerator()
        {
            return elements.GetEnumerator();
        }
    }

    public class AutomationElement
    {
        public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty(element => element.ControlType);

        public struct AutomationElementInformation
        {
            public string Name { get; internal set; }
            public string AutomationId { get; internal set; }
        }

        private readonly Control control;
        private readonly int itemIndex;

        private AutomationElement(Control control, int itemIndex)
        {
            this.control = control;
            this.itemIndex = itemIndex;
        }

        private bool IsItem
        {
            get { return 0 <= itemIndex; }
        }

        private string ItemText
        {
            get { return ((ListBox)control).GetItemText(((ListBox)control).Items[itemIndex]); }
        }

        private ControlType ControlType
        {
            get { return IsItem ? Automation.ControlType.ListItem : control is ListBox ? Automation.ControlType.List : null; }
        }

        public AutomationElementInformation Current
        {
            get
            {
                if (IsItem) return new AutomationElementInformation { Name = ItemText, AutomationId = "" };
                return new AutomationElementInformation { Name = control.AccessibleName ?? control.Text, AutomationId = control.Name };
            }
        }

        /// <summary>
        /// Finds only WinForms controls of this process and gives null for any other handle. The
        /// real AutomationElement.FromHandle reaches windows of any process.
        /// </summary>
        public static AutomationElement FromHandle(IntPtr hwnd)
        {
            Control control = Control.FromHandle(hwnd);
            return control == null ? null : new AutomationElement(control, -1);
        }

        public AutomationElementCollection FindAll(TreeScope scope, Condition condition)
        {
            List<AutomationElement> found = new List<AutomationElement>();
            if (scope == TreeScope.Descendants && !IsItem)
            {
                AddDescendants(control, condition, found);
            }
            return new AutomationElementCollection(found);
        }

        private static void AddDescendants(Control parent, Condition condition, List<AutomationElement> found)
        {
            foreach (Control child in parent.Controls)
            {
                AutomationElement element = new AutomationElement(child, -1);
                if (condition.Matches(element)) found.Add(element);
                if (child is ListBox list)
                {
                    for (int i = 0; i < list.Items.Count; i++)
                    {
                        AutomationElement item = new AutomationElement(list, i);
                        if (condition.Matches(item)) found.Add(item);
                    }
                }
                AddDescendants(child, condition, found);
            }
        }

        public bool TryGetCurrentPattern(AutomationPattern pattern, out object patternObject)
        {
            patternObject = (pattern == ValuePattern.Pattern && IsItem) ? new ValuePattern(ItemText) : null;
            return patternObject != null;
        }
    }
}
