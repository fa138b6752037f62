/*
 * Holds one movie's loaded data: how it may be skipped and its timed sub-events.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

public class MovieData {

    [JsonConverter(typeof(StringEnumConverter))]
    public enum SkipType { SKIPPABLE, NOT_SKIPPABLE, SKIPPABLE_AFTER_FIRST_TIME };
    public SkipType skipType;

    public MovieSubEvent[] subEvents;

}
