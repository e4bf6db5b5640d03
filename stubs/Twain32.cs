// Stand-in for Saraff.Twain, which no registry serves: a TWAIN source manager and its scanners are devices.
// The environment variable TWAIN_SOURCES names the scanners, separated by ';'; without it there is no source manager.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Saraff.Twain
{
    public enum TwPixelType : ushort
    {
        BW = 0,
        Gray = 1,
        RGB = 2,
        Palette = 3,
        CMY = 4,
        CMYK = 5,
        YUV = 6,
        YUVK = 7,
        CIEXYZ = 8,
        LAB = 9,
        SRGB = 10,
        SCRGB = 11,
        INFRARED = 16
    }

    public class TwainException : Exception
    {
        public TwainException(string message) : base(message)
        {
        }
    }

    public class Twain32
    {
        private string[] sources = new string[0];
        private bool sourceOpen;
        private float resolution = 100;
        private TwPixelType pixelType;
        private List<Image> images = new List<Image>();

        public event EventHandler AcquireCompleted;

        public bool ShowUI { get; set; }

        public int SourceIndex { get; set; }

        public int SourcesCount
        {
            get { return sources.Length; }
        }

        public int ImageCount
        {
            get { return images.Count; }
        }

        public void OpenDSM()
        {
            string names = Environment.GetEnvironmentVariable("TWAIN_SOURCES");
            if (names == null)
                throw new TwainException("TWAIN source manager not found.");
            sources = names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetSourceProductName(int index)
        {
            return sources[index];
        }

        public void OpenDataSource()
        {
            if (SourceIndex < 0 || SourceIndex >= sources.Length)
                throw new TwainException("Data source not found.");
            sourceOpen = true;
        }

        public void CloseDataSource()
        {
            sourceOpen = false;
        }

        public bool checkSource()
        {
            return sourceOpen;
        }

        /// <summary>
        /// Here the resolution only sizes and tags the blank page that Acquire makes, whereas
        /// Saraff.Twain sets it on the open scanner as a capability.
        /// </summary>
        public void SetResolutions(float value)
        {
            CheckOpen();
            resolution = value;
        }

        public void SetPixelType(TwPixelType value)
        {
            CheckOpen();
            pixelType = value;
        }

        // Transfers one blank A4 page from the open scanner, then tells that the scan is over.
        public void Acquire()
        {
            images.Clear();
            if (sourceOpen)
            {
                Bitmap page = new Bitmap((int)(8.27f * resolution), (int)(11.69f * resolution));
                page.SetResolution(resolution, resolution);
                using (Graphics graphics = Graphics.FromImage(page))
                    graphics.Clear(Color.White);
                images.Add(page);
            }
            AcquireCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void CheckOpen()
        {
            if (!sourceOpen)
                throw new TwainException("No data source is open.");
        }
    }
}
