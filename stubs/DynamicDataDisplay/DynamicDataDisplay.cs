// Plain stand-in for the DynamicDataDisplay chart library, which no package registry here
// serves. It holds only what UniLog calls: each line is a Polyline in its colour and thickness,
// drawn from the mapped points of its source and redrawn when the source's collection changes;
// FitToView scales all lines to the plotter's size. No axes, legend or zoom.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts")]

namespace Microsoft.Research.DynamicDataDisplay
{
    public class ChartPlotter : Canvas
    {
        private readonly List<Tuple<Func<IEnumerable<Point>>, Polyline>> lines = new List<Tuple<Func<IEnumerable<Point>>, Polyline>>();
        private Rect view = new Rect(0, 0, 1, 1);

        public HorizontalDateTimeAxis HorizontalAxis { get; set; }

        public ChartPlotter()
        {
            SizeChanged += (s, e) => lines.ForEach(Draw);
        }

        /// <summary>
        /// The description argument is ignored here, whereas the library's AddLineGraph puts it in
        /// the legend and returns the LineGraph it created, and this stub returns nothing.
        /// </summary>
        public void AddLineGraph<T>(EnumerableDataSource<T> source, Color color, double thickness, string description)
        {
            Polyline line = new Polyline { Stroke = new SolidColorBrush(color), StrokeThickness = thickness };
            Tuple<Func<IEnumerable<Point>>, Polyline> entry = Tuple.Create<Func<IEnumerable<Point>>, Polyline>(source.GetPoints, line);
            lines.Add(entry);
            Children.Add(line);
            source.DataChanged += (s, e) => Draw(entry);
            Draw(entry);
        }

        public void FitToView()
        {
            List<Point> all = lines.SelectMany(l => l.Item1()).ToList();
            if (all.Count == 0) return;
            double minX = all.Min(p => p.X), minY = all.Min(p => p.Y);
            view = new Rect(minX, minY, Math.Max(all.Max(p => p.X) - minX, 1e-9), Math.Max(all.Max(p => p.Y) - minY, 1e-9));
            lines.ForEach(Draw);
        }

        /// <summary>
        /// Before layout, ActualWidth and ActualHeight are 0, so every point lands at the origin
        /// until the SizeChanged handler redraws the lines.
        /// </summary>
        private void Draw(Tuple<Func<IEnumerable<Point>>, Polyline> l)
        {
            l.Item2.Points = new PointCollection(l.Item1().Select(p => new Point(
                (p.X - view.X) / view.Width * ActualWidth,
                ActualHeight - (p.Y - view.Y) / view.Height * ActualHeight)));
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public class HorizontalDateTimeAxis
    {
        public double ConvertToDouble(DateTime date)
        {
            return Converters.DateTimeToDouble.Convert(date);
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Converters
{
    public static class DateTimeToDouble
    {
        /// <summary>Days since 1 January 0001.</summary>
        public static double Convert(DateTime date)
        {
            return date.Ticks / (double)TimeSpan.TicksPerDay;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public class EnumerableDataSource<T>
    {
        private readonly IEnumerable<T> data;
        private Func<T, double> xMapping;
        private Func<T, double> yMapping;

        public event EventHandler DataChanged;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            this.data = data;
            INotifyCollectionChanged changing = data as INotifyCollectionChanged;
            if (changing != null) changing.CollectionChanged += (s, e) => DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetXMapping(Func<T, double> mapping)
        {
            xMapping = mapping;
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            yMapping = mapping;
        }

        public IEnumerable<Point> GetPoints()
        {
            return data.Select(d => new Point(xMapping(d), yMapping(d)));
        }
    }
}
