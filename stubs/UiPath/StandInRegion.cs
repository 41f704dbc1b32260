// Stand-in for the native automation driver's region object (the driver's COM server is not here):
// an area, on the screen or relative to an element.
using System.Drawing;

namespace UiPath
{
    public class StandInRegion : UiRegion
    {
        private Rectangle _area;

        public StandInRegion(Rectangle area)
        {
            _area = area;
        }

        public int x { get => _area.X; set => _area.X = value; }

        public int y { get => _area.Y; set => _area.Y = value; }

        public int width { get => _area.Width; set => _area.Width = value; }

        public int height { get => _area.Height; set => _area.Height = value; }
    }
}
