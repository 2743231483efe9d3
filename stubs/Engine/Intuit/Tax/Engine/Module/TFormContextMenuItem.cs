// Stand-in for the host tax engine: Intuit.Tax.Engine.Module.TFormContextMenuItem, a form's context-menu item.
using System;

namespace Intuit.Tax.Engine.Module
{
    public class TFormContextMenuItem
    {
        public TFormContextMenuItem(string caption, object image, int formId, EventHandler click, object owner, ProFileTL.Client.GenericActionType actionType)
        {
            Caption = caption; Image = image; FormID = formId; Click = click; Owner = owner; ActionType = actionType;
        }

        public string Caption { get; }
        public object Image { get; }
        public int FormID { get; }
        public EventHandler Click { get; }
        public object Owner { get; }
        public ProFileTL.Client.GenericActionType ActionType { get; }

        public void Execute() => Click?.Invoke(Owner, EventArgs.Empty);
    }
}
