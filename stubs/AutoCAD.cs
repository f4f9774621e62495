// Stand-in for AutoCAD, which webcad reaches through COM: a plain in-process drawing with real
// region geometry, holding only the members that webcad calls. Start it on a drawing file, a text
// file with one closed polyline a line as "x,y x,y x,y ...", each line a region.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AutoCAD
{
    /// <summary>
    /// Version is a fixed string in this stub, and GetInterfaceObject accepts only the color ProgID
    /// built from its first part; AutoCAD reports its installed version and loads any registered
    /// ProgID.
    /// </summary>
    [ProgId("AutoCAD.Application")]
    public class AcadApplication
    {
        internal static readonly List<object> Running = new List<object>();
        private readonly Form window = new Form();

        public AcadApplication(string drawingPath)
        {
            window.Text = "AutoCAD - [" + Path.GetFileName(drawingPath) + "]";
            ActiveDocument = new Document(this);
            foreach (string line in File.ReadAllLines(drawingPath).Where(l => l.Trim() != ""))
            {
                double[] points = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                    .SelectMany(p => p.Split(',')).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                Entity polyline = ActiveDocument.ModelSpace.AddLightWeightPolyline(points);
                ActiveDocument.ModelSpace.AddRegion(new stdole.IDispatch[] { polyline });
                polyline.Delete();
            }
            Running.Add(this);
        }

        public string Caption { get { return window.Text; } }
        public string Version { get { return "23.1s (LMS Tech)"; } }
        public AcadApplication Application { get { return this; } }
        public Document ActiveDocument { get; private set; }

        public bool Visible
        {
            get { return window.Visible; }
            set { window.Visible = value; }
        }

        // 3 maximised, 2 minimised, anything else normal.
        public int WindowState
        {
            get { return window.WindowState == FormWindowState.Maximized ? 3 : window.WindowState == FormWindowState.Minimized ? 2 : 1; }
            set { window.WindowState = value == 3 ? FormWindowState.Maximized : value == 2 ? FormWindowState.Minimized : FormWindowState.Normal; }
        }

        public object GetInterfaceObject(string progID)
        {
            if (progID != "AutoCAD.AcCmColor." + Version.Split('.')[0])
                throw new ArgumentException("Problem in loading application: " + progID);
            return new AcCmColor();
        }

        // The stand-in shows no drawing, so there is no view to zoom.
        public void ZoomWindow(object lowerLeft, object upperRight)
        {
        }

        /// <summary>
        /// This does nothing in this stub; AutoCAD restores the previous view.
        /// </summary>
        public void ZoomPrevious()
        {
        }

        public void Quit()
        {
            Running.Remove(this);
            window.Close();
        }
    }

    public class AcCmColor
    {
        public int Red, Green, Blue;

        public void SetRGB(int red, int green, int blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
    }

    public class Document
    {
        public Document(AcadApplication application)
        {
            Application = application;
            ModelSpace = new ModelSpace();
            SelectionSets = new SelectionSets(this);
        }

        public AcadApplication Application { get; private set; }
        public ModelSpace ModelSpace { get; private set; }
        public SelectionSets SelectionSets { get; private set; }

        // Writes path + ".wmf" as a blank placeholder: a valid placeable metafile that draws nothing.
        public void Export(string path, string extension, object selectionSet)
        {
            if (extension.ToLowerInvariant() != "wmf")
                throw new ArgumentException("Unsupported export type: " + extension);
            using (var writer = new BinaryWriter(File.Create(path + ".wmf")))
            {
                ushort[] placeable = { 0xCDD7, 0x9AC6, 0, 0, 0, 1000, 1000, 1440, 0, 0 };
                ushort checksum = 0;
                foreach (ushort word in placeable)
                {
                    writer.Write(word);
                    checksum ^= word;
                }
                writer.Write(checksum);
                // Header of 9 words and one end-of-file record of 3 words.
                ushort[] header = { 1, 9, 0x0300, 12, 0, 0, 3, 0, 0 };
                foreach (ushort word in header)
                    writer.Write(word);
                writer.Write(3u);
                writer.Write((ushort)0);
            }
        }
    }

    public class Entity : stdole.IDispatch
    {
        protected readonly ModelSpace Owner;

        internal Entity(ModelSpace owner)
        {
            Owner = owner;
            owner.Items.Add(this);
        }

        public void Delete()
        {
            Owner.Items.Remove(this);
        }
    }

    public class DimAligned : Entity
    {
        internal DimAligned(ModelSpace owner) : base(owner)
        {
        }

        public object TrueColor { get; set; }
    }

    public class LightWeightPolyline : Entity
    {
        public readonly double[] Coordinates;

        internal LightWeightPolyline(ModelSpace owner, double[] coordinates) : base(owner)
        {
            Coordinates = coordinates;
        }
    }

    public class ModelSpace
    {
        internal readonly List<Entity> Items = new List<Entity>();

        /// <summary>
        /// This stub ignores both points and returns a plain entity; AutoCAD adds a line between
        /// them.
        /// </summary>
        public Entity AddLine(object start, object end)
        {
            return new Entity(this);
        }

        /// <summary>
        /// This stub ignores the three points; AutoCAD places an aligned dimension through them.
        /// </summary>
        public DimAligned AddDimAligned(object first, object second, object textPosition)
        {
            return new DimAligned(this);
        }

        public LightWeightPolyline AddLightWeightPolyline(object coordinates)
        {
            return new LightWeightPolyline(this, (double[])coordinates);
        }

        // One region for each closed polyline; a last vertex that repeats the first closes it.
        public object[] AddRegion(object curves)
        {
            var regions = new List<object>();
            foreach (LightWeightPolyline polyline in ((Array)curves).OfType<LightWeightPolyline>())
            {
                List<double> loop = polyline.Coordinates.ToList();
                int n = loop.Count;
                if (n >= 4 && loop[0] == loop[n - 2] && loop[1] == loop[n - 1])
                    loop.RemoveRange(n - 2, 2);
                if (loop.Count < 6)
                    throw new ArgumentException("The polyline does not enclose an area.");
                regions.Add(new Region(this, new List<List<double>> { Region.CounterClockwise(loop) }));
            }
            return regions.ToArray();
        }
    }

    public class Region : Entity
    {
        // Each loop is a list of x, y pairs, counter-clockwise; the loops do not overlap.
        private List<List<double>> loops;

        internal Region(ModelSpace owner, List<List<double>> loops) : base(owner)
        {
            this.loops = loops;
        }

        public double Area { get { return Integrals()[0]; } }

        public double[] Centroid
        {
            get
            {
                double[] sums = Integrals();
                return new[] { sums[1] / sums[0], sums[2] / sums[0] };
            }
        }

        // About the drawing's axes: { ∫y² dA, ∫x² dA, ∫(x² + y²) dA }.
        public double[] MomentOfInertia
        {
            get
            {
                double[] sums = Integrals();
                return new[] { sums[4], sums[3], sums[3] + sums[4] };
            }
        }

        public void GetBoundingBox(out object minPoint, out object maxPoint)
        {
            double[] box = Box();
            minPoint = new[] { box[0], box[1], 0.0 };
            maxPoint = new[] { box[2], box[3], 0.0 };
        }

        public void Move(object fromPoint, object toPoint)
        {
            double[] from = (double[])fromPoint, to = (double[])toPoint;
            foreach (List<double> loop in loops)
                for (int i = 0; i < loop.Count; i++)
                    loop[i] += to[i % 2] - from[i % 2];
        }

        public Region Copy()
        {
            return new Region(Owner, loops.Select(l => l.ToList()).ToList());
        }

        // 0 unites, 2 subtracts; the other region is consumed. Subtraction takes the other region's
        // bounding rectangle, the only shape that webcad subtracts.
        public void Boolean(int operation, object other)
        {
            Region region = (Region)other;
            if (operation == 0)
            {
                loops.AddRange(region.loops);
            }
            else if (operation == 2)
            {
                double[] r = region.Box();
                var pieces = new List<List<double>>();
                foreach (List<double> loop in loops)
                {
                    List<double> middle = Clip(Clip(loop, 0, r[0], false), 0, r[2], true);
                    pieces.Add(Clip(loop, 0, r[0], true));
                    pieces.Add(Clip(loop, 0, r[2], false));
                    pieces.Add(Clip(middle, 1, r[1], true));
                    pieces.Add(Clip(middle, 1, r[3], false));
                }
                loops = pieces.Where(p => p.Count >= 6 && Integrals(p)[0] > 1e-12).ToList();
            }
            else
            {
                throw new NotSupportedException("Boolean operation " + operation);
            }
            region.Delete();
        }

        internal static List<double> CounterClockwise(List<double> loop)
        {
            if (Integrals(loop)[0] < 0)
            {
                var reversed = new List<double>();
                for (int i = loop.Count - 2; i >= 0; i -= 2)
                    reversed.AddRange(new[] { loop[i], loop[i + 1] });
                return reversed;
            }
            return loop;
        }

        // Keeps the part of the loop where the coordinate on axis (0 x, 1 y) is at most the value
        // (below) or at least it.
        private static List<double> Clip(List<double> loop, int axis, double value, bool below)
        {
            var result = new List<double>();
            int n = loop.Count / 2;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double a = loop[2 * i + axis] - value, b = loop[2 * j + axis] - value;
                if (!below)
                {
                    a = -a;
                    b = -b;
                }
                if (a <= 0)
                    result.AddRange(new[] { loop[2 * i], loop[2 * i + 1] });
                if ((a <= 0) != (b <= 0))
                {
                    double t = a / (a - b);
                    result.Add(loop[2 * i] + t * (loop[2 * j] - loop[2 * i]));
                    result.Add(loop[2 * i + 1] + t * (loop[2 * j + 1] - loop[2 * i + 1]));
                }
            }
            return result;
        }

        // { A, ∫x dA, ∫y dA, ∫x² dA, ∫y² dA } of one loop, by Green's theorem over its edges.
        private static double[] Integrals(List<double> loop)
        {
            var sums = new double[5];
            int n = loop.Count / 2;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                double x0 = loop[2 * i], y0 = loop[2 * i + 1], x1 = loop[2 * j], y1 = loop[2 * j + 1];
                double cross = x0 * y1 - x1 * y0;
                sums[0] += cross / 2;
                sums[1] += (x0 + x1) * cross / 6;
                sums[2] += (y0 + y1) * cross / 6;
                sums[3] += (x0 * x0 + x0 * x1 + x1 * x1) * cross / 12;
                sums[4] += (y0 * y0 + y0 * y1 + y1 * y1) * cross / 12;
            }
            return sums;
        }

        private double[] Integrals()
        {
            var sums = new double[5];
            foreach (List<double> loop in loops)
            {
                double[] part = Integrals(loop);
                for (int k = 0; k < 5; k++)
                    sums[k] += part[k];
            }
            return sums;
        }

        private double[] Box()
        {
            List<double> all = loops.SelectMany(l => l).ToList();
            IEnumerable<double> xs = all.Where((v, i) => i % 2 == 0), ys = all.Where((v, i) => i % 2 == 1);
            return new[] { xs.Min(), ys.Min(), xs.Max(), ys.Max() };
        }
    }

    public class SelectionSets
    {
        private readonly Dictionary<string, SelectionSet> sets = new Dictionary<string, SelectionSet>();
        private readonly Document document;

        internal SelectionSets(Document document)
        {
            this.document = document;
        }

        public SelectionSet Add(string name)
        {
            if (sets.ContainsKey(name))
                throw new ArgumentException("Duplicate record name: " + name);
            return sets[name] = new SelectionSet(document, () => sets.Remove(name));
        }

        public SelectionSet Item(string name)
        {
            SelectionSet set;
            if (!sets.TryGetValue(name, out set))
                throw new KeyNotFoundException("Key not found: " + name);
            return set;
        }
    }

    public class SelectionSet
    {
        private readonly List<Entity> items = new List<Entity>();
        private readonly Document document;
        private readonly Action remove;

        internal SelectionSet(Document document, Action remove)
        {
            this.document = document;
            this.remove = remove;
        }

        public AcadApplication Application { get { return document.Application; } }
        public int Count { get { return items.Count; } }

        public Entity Item(int index)
        {
            return items[index];
        }

        // Stands in for the user's pick: every region in model space.
        public void SelectOnScreen(object filterType, object filterData)
        {
            items.AddRange(document.ModelSpace.Items.OfType<Region>().Where(r => !items.Contains(r)));
        }

        public void AddItems(object entities)
        {
            items.AddRange(((Array)entities).OfType<Entity>());
        }

        public void Delete()
        {
            remove();
        }
    }
}
