/*
 * Timer helpers that run a callback once or repeatedly, a Unix timestamp conversion, and three
 * JSON editors. Each editor streams tokens from a JsonTextReader into an indented JsonTextWriter,
 * while DetermineState tracks whether the reader is inside the first object, at the named property
 * or inside its array; the editor then decides per state whether to skip, copy or inject tokens.
 */
using System;
using System.IO;
using System.Text;
using System.Timers;
using Newtonsoft.Json;

namespace Lannera.VSPlugin.Core.Source.Utils
{
    public static class MiscUtils
    {
        /// <summary>
        /// The callback runs once on a thread-pool thread after the delay, then the timer disposes
        /// itself; a delay of zero or less makes the Timer constructor throw ArgumentException.
        /// </summary>
        public static void RunWithDelay(int milliseconds, Action callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            var timer = new Timer(milliseconds) { AutoReset = false };

            timer.Elapsed += (sender, e) =>
            {
                callback();
                timer.Dispose();
            };

            timer.Enabled = true;
        }

        /// <summary>
        /// The callback runs before the stop checks, so it always runs at least once, and maxRuns
        /// is captured and counted down. Example: maxRuns 3 with shouldContinue always true runs it
        /// three times, then disposes the timer and calls finished.
        /// </summary>
        public static void RunWithDelayInLoop(int milliseconds, Action callback, Func<bool> shouldContinue, int maxRuns = int.MaxValue, Action finished = null)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            if (shouldContinue == null)
            {
                throw new ArgumentNullException(nameof(shouldContinue));
            }

            var timer = new Timer(milliseconds) { AutoReset = true };
           
            timer.Elapsed += (sender, e) =>
            {
                callback();

                maxRuns--;

                if (!shouldContinue() || maxRuns <= 0)
                {
                    timer.Dispose();

                    if (finished != null)
                    {
                        finished();
                    }
                }
                
            };

            timer.Enabled = true;
        }

        /// <summary>
        /// Subtract ignores Kind, so the input is read as if it were UTC; fractions are truncated,
        /// e.g. 1970-01-01 00:01:30.9 gives 90.
        /// </summary>
        public static long ToUnixTimeStamp(this DateTime dateTime)
        {
            return (long)dateTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Removes every string element equal to value, ignoring case, from the named array and
        /// returns the document re-indented. Example: {"files":["a.js","B.JS"]} with "files" and
        /// "b.js" gives {"files":["a.js"]}; without such an array the input comes back only
        /// reformatted.
        /// </summary>
        public static string RemoveItemFromJsonArray(string jsonContent, string arrayName, string value)
        {
            if (jsonContent == null)
            {
                throw new ArgumentNullException(nameof(jsonContent));
            }

            if (arrayName == null)
            {
                throw new ArgumentNullException(nameof(arrayName));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var reader = new JsonTextReader(new StringReader(jsonContent));
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder))
            {
                using (var writer = new JsonTextWriter(stringWriter))
                {
                    writer.Formatting = Formatting.Indented;

                    var currentState = SearchState.NothingFound;

                    // find array in jsoncontent and
                    // append only items, that don't match specified value
                    while (reader.Read())
                    {
                        currentState = DetermineState(arrayName, value, currentState, reader);

                        // skip item which we are removing
                        if (currentState == SearchState.ItemFound)
                        {
                            // Going back to ArrayFound lets later matches in the same array be
                            // removed too; left at ItemFound, DetermineState has no case for it
                            // and every following token would be skipped.
                            currentState = SearchState.ArrayFound;
                            continue;
                        }
                        
                        // read from reader and write into writer
                        if (reader.TokenType == JsonToken.Comment)
                        {
                            writer.WriteWhitespace(System.Environment.NewLine);
                        }

                        // WriteToken rebuilds each token from its type and value, and the writer
                        // supplies commas and indentation.
                        writer.WriteToken(reader.TokenType, reader.Value);

                    }
                }
                
            }

            return stringBuilder.ToString();

        }

        /// <summary>
        /// Puts value first in the named array after dropping any element equal to it ignoring
        /// case, so it appears there once. Example: {"files":["a.js","B.JS"]} with "b.js" gives
        /// {"files":["b.js","a.js"]}; a missing array gets nothing.
        /// </summary>
        public static string AddItemToJsonArray(string jsonContent, string arrayName, string value)
        {
            if (jsonContent == null)
            {
                throw new ArgumentNullException(nameof(jsonContent));
            }

            if (arrayName == null)
            {
                throw new ArgumentNullException(nameof(arrayName));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var reader = new JsonTextReader(new StringReader(jsonContent));
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder))
            {
                using (var writer = new JsonTextWriter(stringWriter))
                {
                    writer.Formatting = Formatting.Indented;

                    var currentState = SearchState.NothingFound;
                    var itemWasAdded = false;
                    
                    // find array in jsoncontent and add new item
                    while (reader.Read())
                    {
                        currentState = DetermineState(arrayName, value, currentState, reader);

                        // skip existing item with the same value
                        if (currentState == SearchState.ItemFound)
                        {
                            currentState = SearchState.ArrayFound;
                            continue;
                        }
                        
			            // read from reader and write into writer
			            if(reader.TokenType == JsonToken.Comment)
                        {
                            writer.WriteWhitespace(System.Environment.NewLine);
                        }

                        writer.WriteToken(reader.TokenType, reader.Value);
                        // Checked after writing, so when the state has just become ArrayFound the
                        // written token was '[' and the new string lands right after it;
                        // itemWasAdded keeps later arrays of that name from getting it.
                        if (currentState == SearchState.ArrayFound && !itemWasAdded)
                        {
                            writer.WriteToken(JsonToken.String, value);
                            itemWasAdded = true;
                        }
                    }
                }
            }

            return stringBuilder.ToString();

        }

        /// <summary>
        /// Inserts the property arrayName holding [value] as the first member of the first object.
        /// Example: {"a":1} with "files" and "x" gives {"files":["x"],"a":1}, indented.
        /// </summary>
        public static string AddJsonArrayWithItem(string jsonContent, string arrayName, string value)
        {
            if (jsonContent == null)
            {
                throw new ArgumentNullException(nameof(jsonContent));
            }

            if (arrayName == null)
            {
                throw new ArgumentNullException(nameof(arrayName));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var reader = new JsonTextReader(new StringReader(jsonContent));
            var stringBuilder = new StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder))
            {
                using (var writer = new JsonTextWriter(stringWriter))
                {
                    writer.Formatting = Formatting.Indented;

                    var currentState = SearchState.NothingFound;
                    var itemWasAdded = false;
                    
                    // find object in jsoncontent and add new array with item
                    while (reader.Read())
                    {
                        currentState = DetermineState(arrayName, value, currentState, reader);
                        
			            // read from reader and write into writer
			            if (reader.TokenType == JsonToken.Comment)
                        {
                            writer.WriteWhitespace(System.Environment.NewLine);
                        }

                        writer.WriteToken(reader.TokenType, reader.Value);
                        // The state becomes ObjectFound on the first '{', which has just been
                        // written, so the new property opens that object.
                        if (currentState == SearchState.ObjectFound && !itemWasAdded)
                        {
                            writer.WriteToken(JsonToken.PropertyName, arrayName);
                            writer.WriteToken(JsonToken.StartArray);
                            writer.WriteToken(JsonToken.String, value);
                            writer.WriteToken(JsonToken.EndArray);
                            writer.WriteWhitespace(System.Environment.NewLine);
                            itemWasAdded = true;
                        }
                    }
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Search progress: no object yet, inside an object, just after the named property, inside
        /// its array, and on a matching element.
        /// </summary>
        private enum SearchState
        {
            NothingFound,
            ObjectFound,
            PropertyFound,
            ArrayFound,
            ItemFound,
        }

        /// <summary>
        /// Computes the next state from the current one and the reader's token. Names and values
        /// match ignoring case, and once the first object has started a property name matches at
        /// any depth, so a nested property of that name is picked up too.
        /// </summary>
        private static SearchState DetermineState(string arrayName, string value, SearchState searchState, JsonTextReader reader)
        {
            switch (searchState)
            {
                case SearchState.NothingFound:
                    searchState = reader.TokenType == JsonToken.StartObject ? SearchState.ObjectFound : searchState;
                    break;
                case SearchState.ObjectFound:
                    searchState = reader.TokenType == JsonToken.PropertyName && arrayName.Equals(reader.Value.ToString(), StringComparison.InvariantCultureIgnoreCase) 
                                    ? SearchState.PropertyFound 
                                    : SearchState.ObjectFound;
                    break;
                case SearchState.PropertyFound:
                    // A named property whose value is not an array sends the search back to
                    // ObjectFound.
                    searchState = reader.TokenType == JsonToken.StartArray ? SearchState.ArrayFound : SearchState.ObjectFound;
                    break;
                case SearchState.ArrayFound:
                    // ']' returns to ObjectFound so later properties of the same name are still
                    // searched; other elements keep ArrayFound.
                    searchState = reader.TokenType == JsonToken.EndArray ? SearchState.ObjectFound : reader.TokenType == JsonToken.String && value.Equals(reader.Value.ToString(), StringComparison.InvariantCultureIgnoreCase) ? SearchState.ItemFound : searchState;
                    break;
                
            }

            return searchState;
        }


    }
}
