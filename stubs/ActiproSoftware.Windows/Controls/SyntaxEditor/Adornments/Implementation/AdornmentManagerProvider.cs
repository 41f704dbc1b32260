// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation.AdornmentManagerProvider of the third-party syntax editor: the language service that gives each view an adornment manager of a type.
using System;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation
{
    public class AdornmentManagerProvider<T>
    {
        public AdornmentManagerProvider(Type managerType)
        {
            ManagerType = managerType;
        }

        public Type ManagerType { get; }
    }
}
