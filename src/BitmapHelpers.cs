using Android.Content;
using Android.Graphics;
using Android.Net;
using System;

namespace MelmeVel
{
    static class BitmapHelpers
    {
        /// <summary>
        /// Decodes the image reduced in size to about width by height; returns null on any error.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            try
            {
                // First we get the dimensions of the file on disk
                BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
                BitmapFactory.DecodeFile(fileName, options);

                // Next we calculate the ratio that we need to resize the image by
                // in order to fit the requested dimensions.
                int outHeight = options.OutHeight;
                int outWidth = options.OutWidth;
                // Images that already fit inside the requested size are decoded at full size.
                int inSampleSize = 1;

                if (outHeight > height || outWidth > width)
                {
                    // The factor comes from the shorter side. A 4000x3000 image at 50x50 gives
                    // 3000/50 = 60. A division that gives 0 is handled by BitmapFactory as 1.
                    inSampleSize = outWidth > outHeight
                                          ? outHeight / height
                                          : outWidth / width;
                }

                // Now we will load the image and have BitmapFactory resize it for us.
                options.InSampleSize = inSampleSize;
                options.InJustDecodeBounds = false;
                Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);
             
                return resizedBitmap;
            }
            catch (Exception)
            {
                return null;
            }
        }
       
    }
}
