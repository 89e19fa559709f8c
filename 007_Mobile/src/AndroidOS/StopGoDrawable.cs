/*
 * A drawable that fills a circle or an octagon in one color, centred in its bounds and sized to
 * their shorter side. Any other shape type draws nothing. Draw chooses the shape from ShapeType.
 * The octagon is drawn as a closed path through the points that PolygonPointArray computes.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.AndroidOS
{
    public class StopGoDrawable: Drawable
    {
        public const int ShapeTypeNone = 0;
        public const int ShapeTypeCircle = 1;
        public const int ShapeTypeOctagon = 2;

        /// <summary>
        /// The constructor always overwrites this default.
        /// </summary>
        public Color ShapeColor { get; set; } = Color.Green;

        public StopGoDrawable(int shapeType, Color color)
        {
            ShapeColor = color;
            ShapeType = shapeType;
        }


        internal int ShapeType { get; set; }


        public override int Opacity
        {
            get { return -1; }
        }


        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter colorFilter)
        {
        }

        public override void Draw(Canvas canvas)
        {
            switch (ShapeType)
            {
                case ShapeTypeCircle:
                    DrawCircle(canvas);
                    break;

                case ShapeTypeOctagon:
                    DrawOctagon(canvas);
                    break;

                default:
                    break;
            }
        }

        public void DrawCircle(Canvas canvas)
        {
            // The diameter comes from the shorter side, and the offset splits the leftover space
            // evenly: 200 by 100 bounds give a 100px circle shifted 50px right.
            var circumference = Math.Min(Bounds.Width(), Bounds.Height());

            var oval = new RectF(0, 0, circumference, circumference);
            oval.Offset((Bounds.Width() - circumference) / 2, (Bounds.Height() - circumference) / 2);

            var paint = new Paint();

            paint.Color = ShapeColor;
            paint.SetStyle(Paint.Style.Fill);

            canvas.DrawOval(oval, paint);
        }

        public void DrawOctagon(Canvas canvas)
        {
            float circumference = Math.Min(Bounds.Width(), Bounds.Height());
            var center = new PointF(Bounds.ExactCenterX(), Bounds.ExactCenterY());

            // This is the corner radius that places the flat sides half the shorter side from the
            // centre. It is the apothem divided by cos 22.5 degrees, so a 100px side gives 50 /
            // 0.924, about 54.1px.
            var radius = (circumference / 2) / Math.Cos(Deg2Rad(22.5));
            // Rotating by 22.5 degrees puts corners at -22.5, 22.5, 67.5 and so on, so flat edges
            // face up, down, left and right.
            var pointsArray = PolygonPointArray(8, center, radius, Deg2Rad(22.5));

            var paint = new Paint();

            paint.Color = ShapeColor;
            paint.SetStyle(Paint.Style.Fill);

            var path = new Path();

            // The loop also draws a line to the first point, giving a zero-length first segment;
            // Close then joins the last point back to the start.
            path.MoveTo(pointsArray[0].X, pointsArray[0].Y);

            foreach (var point in pointsArray)
                path.LineTo(point.X, point.Y);

            path.Close();

            canvas.DrawPath(path, paint);
        }

        public List<Point> PolygonPointArray(int numSides, PointF center, double radius, double offsetAngle)
        {
            var angle = 2*Math.PI / numSides;
            var oneDegree = 1*Math.PI / 180;
            // Each corner yields three points: one a degree before the corner, the corner itself
            // with its x offset scaled by 0.995, and one a degree after. Eight sides therefore
            // give 24 points, with coordinates truncated to integers.
            return Enumerable.Range(0, numSides).Select(i => 
                new[] {
                    new Point ((int)(center.X + radius * Math.Cos (angle * i - offsetAngle - oneDegree)), (int)(center.Y + radius * Math.Sin (angle * i - offsetAngle - oneDegree))),
                    new Point ((int)(center.X + radius * 0.995f * Math.Cos (angle * i - offsetAngle)), (int)(center.Y + radius * Math.Sin (angle * i - offsetAngle))),
                    new Point ((int)(center.X + radius * Math.Cos (angle * i - offsetAngle + oneDegree)), (int)(center.Y + radius * Math.Sin (angle * i - offsetAngle + oneDegree)))
                }).SelectMany(p => p).ToList();
        }

        double Deg2Rad(double deg)
        {
            // Converts degrees to radians: 22.5 gives pi / 8.
            return (deg / 360) * 2 * Math.PI;
        }
    }
}
