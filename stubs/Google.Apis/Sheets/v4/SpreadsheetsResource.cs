// Stand-in for Google.Apis.Sheets.v4.SpreadsheetsResource of the Sheets client library, which no
// registry serves here: reading a spreadsheet and its batch updates of the sheets and of values,
// each a request of the served Google APIs library against the Sheets REST paths.
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;
using Google.Apis.Util;

namespace Google.Apis.Sheets.v4
{
    public class SpreadsheetsResource
    {
        private readonly IClientService _service;

        public SpreadsheetsResource(IClientService service)
        {
            _service = service;
            Values = new ValuesResource(service);
        }

        public ValuesResource Values { get; }

        public GetRequest Get(string spreadsheetId) => new GetRequest(_service, spreadsheetId);

        public BatchUpdateRequest BatchUpdate(BatchUpdateSpreadsheetRequest body, string spreadsheetId) =>
            new BatchUpdateRequest(_service, body, spreadsheetId);

        public class GetRequest : ClientServiceRequest<Spreadsheet>
        {
            public GetRequest(IClientService service, string spreadsheetId)
                : base(service)
            {
                SpreadsheetId = spreadsheetId;
                InitParameters();
            }

            [RequestParameter("spreadsheetId", RequestParameterType.Path)]
            public string SpreadsheetId { get; }

            [RequestParameter("ranges", RequestParameterType.Query)]
            public Repeatable<string> Ranges { get; set; }

            [RequestParameter("includeGridData", RequestParameterType.Query)]
            public bool? IncludeGridData { get; set; }

            public override string MethodName => "get";

            public override string HttpMethod => "GET";

            public override string RestPath => "v4/spreadsheets/{spreadsheetId}";

            /// <summary>
            /// Registers no standard query parameters such as fields or key, which the library's
            /// Sheets requests also accept.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("spreadsheetId", new Parameter { Name = "spreadsheetId", IsRequired = true, ParameterType = "path" });
                RequestParameters.Add("ranges", new Parameter { Name = "ranges", ParameterType = "query" });
                RequestParameters.Add("includeGridData", new Parameter { Name = "includeGridData", ParameterType = "query" });
            }
        }

        /// <summary>
        /// Its result is read as a bare object; the library's request yields a
        /// BatchUpdateSpreadsheetResponse.
        /// </summary>
        public class BatchUpdateRequest : ClientServiceRequest<object>
        {
            private readonly BatchUpdateSpreadsheetRequest _body;

            public BatchUpdateRequest(IClientService service, BatchUpdateSpreadsheetRequest body, string spreadsheetId)
                : base(service)
            {
                _body = body;
                SpreadsheetId = spreadsheetId;
                InitParameters();
            }

            [RequestParameter("spreadsheetId", RequestParameterType.Path)]
            public string SpreadsheetId { get; }

            public override string MethodName => "batchUpdate";

            public override string HttpMethod => "POST";

            public override string RestPath => "v4/spreadsheets/{spreadsheetId}:batchUpdate";

            protected override object GetBody() => _body;

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("spreadsheetId", new Parameter { Name = "spreadsheetId", IsRequired = true, ParameterType = "path" });
            }
        }

        public class ValuesResource
        {
            private readonly IClientService _service;

            public ValuesResource(IClientService service)
            {
                _service = service;
            }

            public BatchUpdateRequest BatchUpdate(BatchUpdateValuesRequest body, string spreadsheetId) =>
                new BatchUpdateRequest(_service, body, spreadsheetId);

            /// <summary>
            /// Result read as a bare object, where the library gives a BatchUpdateValuesResponse.
            /// </summary>
            public class BatchUpdateRequest : ClientServiceRequest<object>
            {
                private readonly BatchUpdateValuesRequest _body;

                public BatchUpdateRequest(IClientService service, BatchUpdateValuesRequest body, string spreadsheetId)
                    : base(service)
                {
                    _body = body;
                    SpreadsheetId = spreadsheetId;
                    InitParameters();
                }

                [RequestParameter("spreadsheetId", RequestParameterType.Path)]
                public string SpreadsheetId { get; }

                public override string MethodName => "batchUpdate";

                public override string HttpMethod => "POST";

                public override string RestPath => "v4/spreadsheets/{spreadsheetId}/values:batchUpdate";

                protected override object GetBody() => _body;

                protected override void InitParameters()
                {
                    base.InitParameters();
                    RequestParameters.Add("spreadsheetId", new Parameter { Name = "spreadsheetId", IsRequired = true, ParameterType = "path" });
                }
            }
        }
    }
}
