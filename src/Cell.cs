using System;
using System.Drawing;
using System.Drawing.Drawing2D;

//打印的单元格
public class Cell
{
    public RectangleF bounds;
    public Color backColor;
    public Color foreColor;
    public Font font;
    public BorderInfo borders;
    public string text;
    public StringFormat stringFormat;
    public int rotation;
    public bool wrapText;
    public int leadingSpaces;
    public bool shrinkToFit;
    public bool suppressText;
    public float leftPadding;
    public float rightPadding;
    public float topPadding;

    //在 bounds 内画底色、文字和边线（坐标为点，按页的缩放）
    public void Draw(Graphics g, int row, int col)
    {
        using (PointSpace space = new PointSpace(g, true))
        {
            if (!backColor.IsEmpty)
            {
                using (Brush brush = new SolidBrush(backColor))
                    g.FillRectangle(brush, bounds);
            }
            if (!suppressText && !string.IsNullOrEmpty(text) && font != null)
                DrawText(g, space);
            DrawSide(g, borders.Top, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
            DrawSide(g, borders.Bottom, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
            DrawSide(g, borders.Left, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
            DrawSide(g, borders.Right, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
        }
    }

    void DrawText(Graphics g, PointSpace space)
    {
        string s = new string(' ', Math.Max(leadingSpaces, 0)) + text;
        // The font size is already zoomed; in these units it is the size before the zoom.
        float size = font.SizeInPoints / space.Zoom;
        using (StringFormat format = stringFormat == null ? new StringFormat() : (StringFormat)stringFormat.Clone())
        using (Brush brush = new SolidBrush(foreColor))
        {
            if (!wrapText) format.FormatFlags |= StringFormatFlags.NoWrap;
            if (shrinkToFit)
            {
                using (Font f = new Font(font.FontFamily, size, font.Style, space.FontUnit))
                {
                    float width = g.MeasureString(s, f).Width;
                    if (width > bounds.Width && width > 0) size = size * bounds.Width / width;
                }
            }
            using (Font f = new Font(font.FontFamily, size, font.Style, space.FontUnit))
            {
                bool turned = Math.Abs(rotation) % 180 == 90;
                float w = turned ? bounds.Height : bounds.Width;
                float h = turned ? bounds.Width : bounds.Height;
                g.TranslateTransform(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
                g.RotateTransform(-rotation);
                g.DrawString(s, f, brush, new RectangleF(-w / 2, -h / 2, w, h), format);
                g.RotateTransform(rotation);
                g.TranslateTransform(-(bounds.Left + bounds.Width / 2), -(bounds.Top + bounds.Height / 2));
            }
        }
    }

    //线形 5 为无边线
    static void DrawSide(Graphics g, LineInfo line, float x1, float y1, float x2, float y2)
    {
        if (line.Width <= 0 || line.Color.IsEmpty || (int)line.Style == 5) return;
        using (Pen pen = new Pen(line.Color, line.Width))
        {
            pen.DashStyle = line.Style;
            if (line.compoundarray != null)
            {
                pen.Width = line.Width * 3;
                pen.CompoundArray = line.compoundarray;
            }
            g.DrawLine(pen, x1, y1, x2, y2);
        }
    }
}

/// <summary>
/// Draws in points, scaled by a world transform: libgdiplus ignores PageScale. The preview draws
/// on bitmaps, where libgdiplus misplaces text under PageUnit.Point, so it gets pixels; the printer
/// lays text out in points whatever the unit, so it gets points. Dispose puts back the Graphics'
/// unit, scale and transform.
/// </summary>
internal sealed class PointSpace : IDisposable
{
    readonly Graphics g;
    readonly GraphicsUnit unit;
    readonly float scale;
    readonly Matrix transform;
    public readonly float Zoom;
    public readonly GraphicsUnit FontUnit;

    public PointSpace(Graphics g, bool zoomed)
    {
        this.g = g;
        unit = g.PageUnit;
        scale = g.PageScale;
        transform = g.Transform;
        Zoom = zoomed ? scale : 1f;
        float k = Zoom;
        FontUnit = GraphicsUnit.Point;
        if (ESPrinterMain.Printer.PrintController.IsPreview)
        {
            FontUnit = GraphicsUnit.Pixel;
            k *= g.DpiY / 72f;
        }
        g.PageUnit = FontUnit;
        g.PageScale = 1;
        g.ScaleTransform(k, k);
    }

    public void Dispose()
    {
        g.Transform = transform;
        g.PageUnit = unit;
        g.PageScale = scale;
    }
}
