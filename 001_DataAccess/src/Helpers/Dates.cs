/*
 * Parses a date string by quoting it and letting Json.NET read it as a JSON DateTime.
 */
using Newtonsoft.Json;
using System;

namespace DataAccess.Helpers
{
    public static class Dates
    {
        public static DateTime parseDateTimeFromStringLiteral(string str)
        {
            return JsonConvert.DeserializeObject<DateTime>("\"" + str + "\"");
        }
    }
}
