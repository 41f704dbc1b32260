/*
 * Deserialization target for a classifier reply read with Newtonsoft.Json. Three strings map from
 * the JSON keys "type", "doctype" and "doctype_llama2", while Box and Performance bind by their
 * own names. The optional Box uses the nested Rect, which converts implicitly to
 * System.Drawing.Rectangle and takes its text form from it.
 */
using System.Drawing;
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models
{
    internal record ClassifierResponse
    {
        [JsonProperty("type")]
        public string ComputerVisionType
        {
            get => this._computerVisionType;
            init => this._computerVisionType = value;
        }

        private readonly string _computerVisionType;

        [JsonProperty("doctype")]
        public string DocType
        {
            get => this._docType;
            init => this._docType = value;
        }

        private readonly string _docType;

        [JsonProperty("doctype_llama2")]
        public string DocTypeLLama2
        {
            get => this._docTypeLLama2;
            init => this._docTypeLLama2 = value;
        }

        private readonly string _docTypeLLama2;

        public Rect? Box
        {
            get => this._box;
            init => this._box = value;
        }

        private readonly Rect? _box;

        /// <summary>
        /// Performance is the only member with a public setter, so it can be filled in after
        /// deserialization.
        /// </summary>
        public long Performance
        {
            get => this._performance;
            set => this._performance = value;
        }

        private long _performance;

        internal struct Rect
        {
            public int Left { get; init; }

            public int Top { get; init; }

            public int Width { get; init; }

            public int Height { get; init; }

            public override string ToString()
            {
                // The cast runs the implicit operator below, so the output uses Rectangle's
                // format: Left 5, Top 10, Width 20, Height 30 prints
                // {X=5,Y=10,Width=20,Height=30}.
                return ((Rectangle)this).ToString();
            }

            public static implicit operator Rectangle(Rect rect)
            {
                return new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }
    }
}
