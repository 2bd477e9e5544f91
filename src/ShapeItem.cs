/*
 * Holds one floating shape placed on a report page and paints it onto a print page. Its position
 * and size are in page units, and it keeps a native GDI handle stored as an int. ShapeType decides
 * how Draw reads that handle: a nonzero value means an enhanced metafile and zero means a bitmap.
 * In both cases the picture is stretched to the Left, Top, Width and Height rectangle.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

internal class ShapeItem
{

    [DllImport("gdi32.dll")]
    private extern static IntPtr CreateEnhMetaFile(
    IntPtr hDC,
    string lpFileName,
    Rectangle lpRect,
    string lpDescription
    );

    [DllImport("gdi32.dll")]
    private extern static IntPtr PlayEnhMetaFile(
       IntPtr hMF,
       int hDC,
       RectangleF lpTarget
   );

    public float Top
    {
        get
        {
            return _top;
        }
        set
        {
            _top = value;
        }
    }

    public float Left
    {
        get
        {
            return _left;
        }
        set
        {
            _left = value;
        }
    }

    public float Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }

    public float Height
    {
        get
        {
            return _height;
        }
        set
        {
            _height = value;
        }
    }

    public int Handle
    {
        get
        {
            return _hmf;
        }
        set
        {
            _hmf = value;
        }
    }

    public int ShapeType
    {
        get
        {
            return _type;
        }
        set
        {
            _type = value;
        }
    }
    /// <summary>
    /// Holds only the wrapper made during the latest metafile draw; it is disposed before Draw
    /// returns.
    /// </summary>
    Metafile _meta;
    float _top;
    float _left;
    float _width;
    float _height;
    int _hmf;
    int _type;
    /// <summary>
    /// Handle is widened to an IntPtr for either path, so the stored int must be a live GDI handle
    /// of the kind ShapeType names.
    /// </summary>
    public void Draw(PrintPageEventArgs e)
    {
        Graphics g = e.Graphics;

        if (this.ShapeType != 0)
        {
            RectangleF target = new RectangleF(this.Left, this.Top, this.Width, this.Height);
            // The false argument leaves the handle with its owner, so disposing the Metafile keeps
            // it valid for the next draw of the same shape (preview, then print).
            _meta = new Metafile(new IntPtr(Handle), false);

            g.DrawImage(_meta, target);
            _meta.Dispose();
        }
        else
        {
            // The bitmap is a managed copy of the HBITMAP and is disposed at the end of the block.
            using (Bitmap bitmap = System.Drawing.Image.FromHbitmap(new IntPtr(Handle)))
            {
                // The parameterless MakeTransparent clears the default transparent color, so
                // shapes do not paint an opaque box over cells drawn earlier.
                bitmap.MakeTransparent();
                if (bitmap != null)
                    g.DrawImage(bitmap, new RectangleF(new PointF(this.Left, this.Top), new SizeF(this.Width, this.Height)));
            }
        }
    }
}
