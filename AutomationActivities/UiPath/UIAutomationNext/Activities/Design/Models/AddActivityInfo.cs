/*
 * Describes one addable activity: icon, name and description for display, the add command, and
 * either its Type or a FactoryType whose created instance is cached.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace UiPath.UIAutomationNext.Activities.Design.Models
{
    internal class AddActivityInfo
    {
        public DrawingImage Icon { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ICommand AddCommand { get; set; }

        public Type Type { get; set; }
        
        public Type? FactoryType { get; set; }

        public object? FactoryInstance { get; set; }
    }
}
