// Stand-in for Google.Apis.Sheets.v4.SheetsService of the Sheets client library, which no registry
// serves here. It is a client of the served Google APIs library: its requests go over that
// library's HTTP layer to the Sheets REST API (or to the base URI the initializer names), with the
// messages written in the API's camel-case JSON.
using System.Collections.Generic;
using Google.Apis.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Google.Apis.Sheets.v4
{
    public class SheetsService : BaseClientService
    {
        private static readonly JsonSerializerSettings s_jsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        public SheetsService(Initializer initializer)
            : base(initializer)
        {
            Spreadsheets = new SpreadsheetsResource(this);
        }

        public override string Name => "sheets";

        public override string BaseUri => BaseUriOverride ?? "https://sheets.googleapis.com/";

        public override string BasePath => string.Empty;

        public override IList<string> Features => new string[0];

        public SpreadsheetsResource Spreadsheets { get; }

        public override string SerializeObject(object obj) => JsonConvert.SerializeObject(obj, s_jsonSettings);
    }
}
