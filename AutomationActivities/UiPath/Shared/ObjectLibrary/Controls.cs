/*
 * Turns a WPF DrawingImage into a serializable byte array plus type handle, and rebuilds it, so an
 * image can be carried across app domain boundaries. FromDrawingImage PNG-encodes the bitmap when
 * the drawing is a single ImageDrawing backed by a BitmapSource, and writes any other drawing as
 * XAML. TypeHandle records which encoding was used, and FromCrossDomainData reads it to pick the
 * decoder. Both methods log failures through Trace and return null instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Diagnostics;
using System.IO;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Holds only a byte array and a RuntimeTypeHandle, both serializable, so instances can be
    /// marshalled by value.
    /// </summary>
    [Serializable]
    public class ImageData
    {
        public byte[] Data { get; set; }

        /// <summary>
        /// A handle equal to ImageDrawing's means Data holds PNG bytes; any other handle makes the
        /// reader treat Data as XAML.
        /// </summary>
        public RuntimeTypeHandle TypeHandle { get; set; }
    }

    public static class ImageHelper
    {
        /// <summary>
        /// Save all the required drawing image information in a cross domain compatible object
        /// Image still needs to be cloned
        /// </summary>
        public static ImageData FromDrawingImage(DrawingImage image)
        {
            if (image == null)
                return null;

            try
            {
                // The test is on the image's Drawing. A DrawingGroup, or any drawing that is not
                // an ImageDrawing, takes the XAML branch below.
                var imgDrawing = image.Drawing as ImageDrawing;
                if (imgDrawing != null)
                {
                    var source = imgDrawing.ImageSource as BitmapSource;
                    if (source != null)
                    {
                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(source));

                        using (MemoryStream mem = new MemoryStream())
                        {
                            encoder.Save(mem);
                            return new ImageData
                            {
                                Data = mem.ToArray(),
                                TypeHandle = typeof(ImageDrawing).TypeHandle
                            };
                        }
                    }
                    else
                    {
                        // An ImageDrawing whose source is not a BitmapSource is only logged, and
                        // the method falls through to return null.
                        Trace.TraceError(string.Format("Unknown image source type: {0}", imgDrawing.ImageSource.GetType()));
                    }
                }
                else
                {
                    using (MemoryStream mem = new MemoryStream())
                    {
                        // The whole DrawingImage is written as XAML. The DrawingGroup handle only
                        // serves as a tag that differs from ImageDrawing's.
                        System.Windows.Markup.XamlWriter.Save(image, mem);
                        return new ImageData
                        {
                            Data = mem.ToArray(),
                            TypeHandle = typeof(DrawingGroup).TypeHandle
                        };
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Reconstructs a DrawingImage from crossdomain compatible data
        /// </summary>
        public static DrawingImage FromCrossDomainData(ImageData ImageData)
        {
            // Null input or input without bytes yields null without logging.
            if (ImageData?.Data == null)
                return null;

            try
            {
                if (ImageData.TypeHandle.Equals(typeof(ImageDrawing).TypeHandle))
                {
                    var mem = new MemoryStream(ImageData.Data) { Position = 0 };
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.StreamSource = mem;
                    bmp.EndInit();
                    // The drawing is sized in pixels of the decoded bitmap, so a 32x32 PNG gives
                    // the rectangle 0,0,32,32.
                    var rect = new Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight);
                    var imgDrawing = new ImageDrawing(bmp, rect);
                    // Freezing makes the drawing read-only, so WPF allows it to be used from
                    // threads other than the one that created it.
                    imgDrawing.Freeze();
                    return new DrawingImage(imgDrawing);
                }
                else
                {
                    using (MemoryStream mem = new MemoryStream(ImageData.Data))
                    {
                        // Yields null when the XAML root is not a DrawingImage.
                        return XamlReader.Load(mem) as DrawingImage;
                    }
                }
            }
            catch(Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }

            return null;
        }
    }
}
