/*
 * Converts a fixed set of game data types (drawings, save data, DLC progress, drawing collections,
 * asset bundle info and purchase flags) to and from JSON text using DeltaDNA MiniJSON, which works
 * only with dictionaries, lists and primitives. SerializeObject picks a branch by runtime type,
 * turns the object into nested Dictionary and List values, and hands them to MiniJSON.
 * DeserializeObject picks a reader by the exact requested type, parses with MiniJSON, and rebuilds
 * the object through the SafeGet helpers. Those helpers turn most missing or mistyped fields into
 * zero, false, null, empty lists or a random early date instead of exceptions. Key names and value
 * shapes on the write side must match the read side for every field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeltaDNA.MiniJSON;
using System.Globalization;

namespace Newtonsoft.Json
{
    public static class JsonConvert
    {
        /// <summary>
        /// Shared generator used only by RandomDate, which supplies fallback timestamps when a
        /// stored date cannot be read.
        /// </summary>
        private static System.Random _rand = new System.Random();

        /// <summary>
        /// Dispatches with `is` checks in a fixed order, so an object that matches none of the five
        /// handled types goes to the generic MiniJSON path at the end. Each handled type is
        /// flattened into dictionaries whose key spellings are the contract the Deserialize readers
        /// rely on.
        /// </summary>
        public static string SerializeObject (object obj)
        {
            // Reuses SerializeDrawing, which also produces the nested drawing shape inside the
            // DrawnBelowData and DrawingSaveData output.
            if (obj is DrawingData) {
                var drawing = (DrawingData)obj;
                return DeltaDNA.MiniJSON.Json.Serialize (SerializeDrawing (drawing));
            } else if (obj is SaveData) {
					var save = (SaveData)obj;

                // Each list stays null when its source collection is null, and MiniJSON then
                // writes a JSON null. On load, the list readers turn that null into an empty list,
                // so null does not survive a round trip.
                List<object> collectedColorBuddies = null,
                             collectedPencils = null,
                             collectedHeartCrystals = null,
                             collectedPuzzlePieces = null,
                             cutscenesSeen = null,
                             collectedSecretStickmen = null,
                             collectedDevStickmenLevels = null,
                             collectedAchievements = null;

                // Enum values are cast to int so MiniJSON emits plain numbers; SafeGetListOfEnum
                // later reads them back as long and converts them to the enum.
                if (save.collectedColorBuddies != null) {
                    collectedColorBuddies = new List<object> (from val in save.collectedColorBuddies select (object)((int)val));
                }

                if (save.collectedPencils != null) {
                    collectedPencils = new List<object> (from val in save.collectedPencils select (object)((int)val));
                }

                if (save.collectedHeartCrystals != null) {
                    collectedHeartCrystals = new List<object> (from val in save.collectedHeartCrystals select (object)((int)val));
                }

                if (save.collectedPuzzlePieces != null) {
                    collectedPuzzlePieces = new List<object> (from val in save.collectedPuzzlePieces select (object)((int)val));
                }

                // These two collections are boxed without conversion; the reader expects strings
                // here and turns any non-string entry into null.
                if (save.cutscenesSeen != null) {
                    cutscenesSeen = new List<object> (from val in save.cutscenesSeen select (object)(val));
                }

                if (save.collectedSecretStickmen != null) {
                    collectedSecretStickmen = new List<object> (from val in save.collectedSecretStickmen select (object)(val));
                }

                if (save.collectedDevStickmenLevels != null) {
                    collectedDevStickmenLevels = new List<object> (from val in save.collectedDevStickmenLevels select (object)((int)val));
                }

                if (save.collectedAchievements != null) {
                    collectedAchievements = new List<object> (from val in save.collectedAchievements select (object)((int)val));
                }

                // Enum fields are written as ints and the rest as their own primitive types. Both
                // DateTime values use a fixed invariant pattern ending in a literal Z. ToString
                // writes the clock value as stored without converting it, and SafeGetDate reads
                // the trailing Z back as UTC.
                var dict = new Dictionary<string, object> {
                    { "collectedPencils", collectedPencils },
                    { "collectedHeartCrystals", collectedHeartCrystals },
                    { "collectedPuzzlePieces", collectedPuzzlePieces },
                    { "collectedColorBuddies", collectedColorBuddies },
                    { "cutscenesSeen", cutscenesSeen },
                    { "collectedSecretStickmen", collectedSecretStickmen },
                    { "collectedDevStickmenLevels", collectedDevStickmenLevels },
                    { "collectedAchievements", collectedAchievements },

                    { "selectedSketchbookTab", (int)save.selectedSketchbookTab },
                    { "selectedTool", (int)save.selectedTool },

                    { "selectedKey", save.selectedKey },
                    { "selectedPickaxe", save.selectedPickaxe },
                    { "selectedStickman", save.selectedStickman },
                    { "selectedFriend", save.selectedFriend },
                    { "selectedSword", save.selectedSword },

                    { "graphicsLevel", (int)save.graphicsLevel },
                    { "musicVolume", save.musicVolume },
                    { "soundVolume", save.soundVolume },
                    { "lastLevel", save.lastLevel },
                    { "levelsUnlocked", save.levelsUnlocked },
                    { "timesOpened", save.timesOpened },
                    { "introComplete", save.introComplete },
                    { "sharingExplained", save.sharingExplained },
                    { "hasShared", save.hasShared },
                    { "sketchbookCollected", save.sketchbookCollected },
                    { "friendSaved", save.friendSaved },
                    { "evilDefeated", save.evilDefeated },
                    { "collectionsComplete", save.collectionsComplete },

                    { "lastCheckedForAchievements", save.lastCheckedForAchievements.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", CultureInfo.InvariantCulture) },
                    { "currentLanguage", save.currentLanguage },
                    {"lastAdShown", save.lastAdShown.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", CultureInfo.InvariantCulture)}
                };

                // Serialize walks the nested dictionaries and lists recursively to build one JSON
                // string.
                return DeltaDNA.MiniJSON.Json.Serialize (dict);

            } else if (obj is DrawnBelowData) {
                var save = (DrawnBelowData)obj;

                // roomDrawingKeys is filled only further down, and only when roomDrawings exists.
                List<object> collectedPencils = null,
                             collectedHeartCrystals = null,
                             completedPuzzles = null,
                             roomsVisited = null,
                             roomDrawingKeys = null;

                if (save.collectedPencils != null) {
                    collectedPencils = new List<object> (from val in save.collectedPencils select (object)((int)val));
                }

                if (save.collectedHeartCrystals != null) {
                    collectedHeartCrystals = new List<object> (from val in save.collectedHeartCrystals select (object)((int)val));
                }

                if (save.completedPuzzles != null) {
                    completedPuzzles = new List<object> (from val in save.completedPuzzles select (object)(val));
                }

                if (save.roomsVisited != null) {
                    roomsVisited = new List<object> (from val in save.roomsVisited select (object)(val));
                }

                // "isHardcore" is spelled this way on both the write and the read side, even
                // though the field is isHardCore; renaming one side alone loses the flag on load.
                // lastSpawn is written as a nested x, y, z object that SafeGetVector3 reads.
                var dict = new Dictionary<string, object> {
                    { "collectedPencils", collectedPencils },
                    { "collectedHeartCrystals", collectedHeartCrystals },
                    { "completedPuzzles", completedPuzzles },
                    { "roomsVisited", roomsVisited },
                    { "lastRoom", save.lastRoom },
                    { "lastHealth", save.lastHealth },
                    { "lastSpawn", new Dictionary<string, object> { { "x", save.lastSpawn.x }, { "y", save.lastSpawn.y }, { "z", save.lastSpawn.z } } },
                    { "isHardcore", save.isHardCore },
                    { "gameTimeSeconds", save.gameTimeSeconds }
                };

                // Room drawings are flattened rather than nested. The room names go into
                // "roomDrawingKeys", and each room's list becomes its own top-level entry named
                // "roomDrawings" plus the room key, so room "cave" is stored under
                // "roomDrawingscave". DeserializeDLCData walks the key list to find these entries
                // again. When roomDrawings is null, neither kind of entry is written.
                if (save.roomDrawings != null) {
                    roomDrawingKeys = new List<object> (from val in save.roomDrawings.Keys select (object)(val));
                    dict ["roomDrawingKeys"] = roomDrawingKeys;

                    foreach (var key_pair in save.roomDrawings) {
                        var room_drawing = new List<object> ();
                        foreach (var drawing in key_pair.Value) {
                            // Each drawing gets the same dictionary shape as a standalone
                            // DrawingData.
                            room_drawing.Add (SerializeDrawing (drawing));
                        }
                        dict ["roomDrawings" + key_pair.Key] = room_drawing;
                    }
                }

                return DeltaDNA.MiniJSON.Json.Serialize (dict);


            } else if (obj is DrawingSaveData) {
					
					// Each of the five collections is a dictionary keyed by a short. JSON object
					// keys must be strings, so keys are written with the invariant culture (for
					// example, -3 becomes "-3") and parsed back with Convert.ToInt16 in
					// SafeGetDictionaryOfDrawingData. A null collection is written as null and
					// read back as null.
					var save = obj as DrawingSaveData;

					Dictionary<string, object> friends_output = null,
					                           stickmen_output = null,
					                           pickaxes_output = null,
					                           swords_output = null,
					                           keys_output = null;

					if (save.stickmen != null) {
						stickmen_output = new Dictionary<string, object>(save.stickmen.Count);
						foreach (var key_pair in save.stickmen) {
							stickmen_output [key_pair.Key.ToString (CultureInfo.InvariantCulture)] = SerializeDrawing (key_pair.Value);
						}
					}

					if (save.friends != null) {
						friends_output = new Dictionary<string, object>(save.friends.Count);
						foreach (var key_pair in save.friends) {
							friends_output [key_pair.Key.ToString (CultureInfo.InvariantCulture)] = SerializeDrawing (key_pair.Value);
						}
					}

					if (save.pickaxes != null) {
						pickaxes_output = new Dictionary<string, object>(save.pickaxes.Count);
						foreach (var key_pair in save.pickaxes) {
							pickaxes_output [key_pair.Key.ToString (CultureInfo.InvariantCulture)] = SerializeDrawing (key_pair.Value);
						}
					}

					if (save.swords != null) {
						swords_output = new Dictionary<string, object>(save.swords.Count);
						foreach (var key_pair in save.swords) {
							swords_output [key_pair.Key.ToString (CultureInfo.InvariantCulture)] = SerializeDrawing (key_pair.Value);
						}
					}

					if (save.keys != null) {
						keys_output = new Dictionary<string, object>(save.keys.Count);
						foreach (var key_pair in save.keys) {
							keys_output [key_pair.Key.ToString (CultureInfo.InvariantCulture)] = SerializeDrawing (key_pair.Value);
						}
					}

					var dict = new Dictionary<string, object> {
						{ "stickmen", stickmen_output },
						{ "friends", friends_output },
						{ "pickaxes", pickaxes_output },
						{ "swords", swords_output },
						{ "keys", keys_output }
					};
					return DeltaDNA.MiniJSON.Json.Serialize (dict);

            } else if (obj is AssetBundleInfo) {
                // The data bytes are written as a Base64 string, or as null when absent. crc is
                // written as a uint and read back through SafeGetUInt.
                var save = (AssetBundleInfo)obj;

                var dict = new Dictionary<object, object> {
                    { "url", save.url },
                    { "version", save.version },
                    { "crc", save.crc },
                    { "data", save.data != null ? System.Convert.ToBase64String (save.data) : null }
                };

                return DeltaDNA.MiniJSON.Json.Serialize (dict);

            } else if (obj is PurchaseData) {
                // On load, both flags default to false when they are missing or are not booleans.
                var save = obj as PurchaseData;

                var dict = new Dictionary<string, object> {
                    { "fullGameUnlocked", save.fullGameUnlocked },
                    { "fullDrawnBelowUnlocked", save.fullDrawnBelowUnlocked }
                };

                return DeltaDNA.MiniJSON.Json.Serialize (dict);

            } else {
                // Fallback to DeltaDNA serializer for simple types.
                return DeltaDNA.MiniJSON.Json.Serialize (obj);
            }
        }

        /// <summary>
        /// Builds the dictionary form of one drawing: type as an int, name, lastModified in the
        /// same fixed pattern used for the SaveData dates, and lines as a list of dictionaries.
        /// Each line dictionary holds simplified, color (w, x, y, z), thickness, points as x, y, z
        /// objects, and zIndex. A null lines or points collection stays null, and the readers
        /// return it as null again. DeserializeDrawingData, SafeGetListOfDrawingData and
        /// SafeGetDictionaryOfDrawingData each rebuild DrawingData from these same four keys, so a
        /// key added here must be read in all three.
        /// </summary>
        private static Dictionary<string, object> SerializeDrawing (DrawingData drawing)
        {
            List<object> lines = null;
            if (drawing.lines != null) {
                lines = new List<object> ();
                foreach (var line in drawing.lines) {
                    List<object> points = null;
                    if (line.points != null) {
                        points = new List<object> ();
                        foreach (var point in line.points) {
                            points.Add (new Dictionary<string, object> {
								{ "x", point.x },
								{ "y", point.y },
								{ "z", point.z }
							});
                        }
                    }
                    lines.Add (new Dictionary<string, object> {
						{ "simplified", line.simplified },
						{ "color", new Dictionary<string, object> {
							{ "w", line.color.w },
							{ "x", line.color.x },
							{ "y", line.color.y },
							{ "z", line.color.z }
						} },
						{ "thickness", line.thickness },
						{ "points", points },
						{ "zIndex", line.zIndex }
					});
                }
            }

            return new Dictionary<string, object> {
                { "type", (int)drawing.type },
                { "name", drawing.name },
                { "lines", lines },
                { "lastModified", drawing.lastModified.ToString ("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ", CultureInfo.InvariantCulture) }
            };
        }

        /// <summary>
        /// Casts the object returned by the non-generic overload; an unsupported T throws
        /// NotImplementedException from that overload before any cast happens.
        /// </summary>
        public static T DeserializeObject<T> (string json)
        {
            return (T)DeserializeObject (json, typeof(T));
        }

        /// <summary>
        /// Compares the requested type by exact equality. Unlike the `is` checks in
        /// SerializeObject, a subclass of a supported type therefore does not match. Any other type
        /// throws NotImplementedException instead of falling back to MiniJSON.
        /// </summary>
        public static object DeserializeObject (string json, Type type)
        {
            if (type == typeof(DrawingData)) {
                return DeserializeDrawingData (json);
            } else if (type == typeof(SaveData)) {
                return DeserializeSaveData (json);
            } else if (type == typeof(DrawnBelowData)) {
                return DeserializeDLCData (json);
            } else if (type == typeof(DrawingSaveData)) {
                return DeserializeDrawingSaveData (json);
            } else if (type == typeof(PurchaseData)) {
                return DeserializePurchaseData (json);
            } else if (type == typeof(AssetBundleInfo)) {
                return DeserializeBundleInfo (json);
            }

            throw new NotImplementedException ();
        }

        /// <summary>
        /// Every reader follows this pattern: parse with MiniJSON, then cast with `as` to a
        /// dictionary. A top-level value that is not a JSON object, such as an array or a null
        /// result, gives a fresh default instance instead of an exception.
        /// </summary>
        private static PurchaseData DeserializePurchaseData (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<String, object>;
            if (dict == null) {
                return new PurchaseData ();
            }

            return new PurchaseData {
                fullGameUnlocked = SafeGetBool (dict, "fullGameUnlocked"),
                fullDrawnBelowUnlocked = SafeGetBool (dict, "fullDrawnBelowUnlocked")
            };
        }

        /// <summary>
        /// Only version, url and crc are read; data is left null even when the JSON holds a Base64
        /// "data" entry.
        /// </summary>
        private static AssetBundleInfo DeserializeBundleInfo (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<string, object>;
            if (dict == null) {
                return new AssetBundleInfo ();
            }

            return new AssetBundleInfo {
                version = SafeGetString (dict, "version"),
                url = SafeGetString (dict, "url"),
                crc = SafeGetUInt (dict, "crc"),
                data = null
            };
        }

        /// <summary>
        /// Reads the DLC progress written by the DrawnBelowData branch of SerializeObject. The enum
        /// lists are converted from the stored longs by the lambdas passed to SafeGetListOfEnum.
        /// </summary>
        private static DrawnBelowData DeserializeDLCData (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<String, object>;
            if (dict == null) {
                return new DrawnBelowData ();
            }

            var data = new DrawnBelowData {
                collectedHeartCrystals = SafeGetListOfEnum<LevelID> (dict, "collectedHeartCrystals", (long v) => {
                    // The long is narrowed to int before the enum cast, so values outside int
                    // range wrap.
                    return (LevelID)((int)v);
                }),
                collectedPencils = SafeGetListOfEnum<DrawingType> (dict, "collectedPencils", (long v) => {
                    return (DrawingType)((int)v);
                }),
                completedPuzzles = SafeGetListOfString (dict, "completedPuzzles"),
                roomsVisited = SafeGetListOfString (dict, "roomsVisited"),
                lastRoom = SafeGetString (dict, "lastRoom"),
                lastHealth = SafeGetFloat (dict, "lastHealth"),
                lastSpawn = SafeGetVector3 (dict, "lastSpawn"),
                isHardCore = SafeGetBool (dict, "isHardcore"),
                gameTimeSeconds = SafeGetFloat(dict, "gameTimeSeconds")
            };

            // roomDrawings is always a new dictionary here, even when the JSON holds no room data.
            data.roomDrawings = new Dictionary<string, List<DrawingData>> ();
            // SafeGetListOfString returns an empty list rather than null when "roomDrawingKeys" is
            // missing, so in that case this loop runs zero times.
            var room_keys = SafeGetListOfString (dict, "roomDrawingKeys");
            foreach (var room_key in room_keys) {
                // A room key whose matching entry is missing or is not an array maps to null
                // rather than to an empty list. A key listed twice overwrites the same entry.
                var drawings = SafeGetListOfDrawingData (dict, "roomDrawings" + room_key);
                data.roomDrawings [room_key] = drawings;
            }

            return data;
        }

        /// <summary>
        /// Reads each field written by the SaveData branch of SerializeObject, using the helper
        /// that matches the field's stored shape. Missing fields become zero, false or empty lists,
        /// and missing dates become random early dates through SafeGetDate.
        /// </summary>
        private static SaveData DeserializeSaveData (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<String, object>;
            if (dict == null) {
                return new SaveData ();
            }

            // The enum fields stored as plain ints are cast back from SafeGetInt, so an unknown
            // number becomes an undefined enum value rather than an error. The selected slots are
            // read as shorts.
            return new SaveData {

                collectedColorBuddies = SafeGetListOfEnum<EpicColor> (dict, "collectedColorBuddies", (long v) => {
                    return (EpicColor)((int)v);
                }),
                collectedDevStickmenLevels = SafeGetListOfEnum<LevelID> (dict, "collectedDevStickmenLevels", (long v) => {
                    return (LevelID)((int)v);
                }),
                collectedHeartCrystals = SafeGetListOfEnum<LevelID> (dict, "collectedHeartCrystals", (long v) => {
                    return (LevelID)((int)v);
                }),
                collectedPencils = SafeGetListOfEnum<DrawingType> (dict, "collectedPencils", (long v) => {
                    return (DrawingType)((int)v);
                }),
                collectedPuzzlePieces = SafeGetListOfEnum<PuzzlePieceID> (dict, "collectedPuzzlePieces", (long v) => {
                    return (PuzzlePieceID)((int)v);
                }),
                collectedAchievements = SafeGetListOfEnum<GameAchievement> (dict, "collectedAchievements", (long v) => {
                    return (GameAchievement)((int)v);
                }),
                collectedSecretStickmen = SafeGetListOfString (dict, "collectedSecretStickmen"),
                collectionsComplete = SafeGetBool (dict, "collectionsComplete"),
                cutscenesSeen = SafeGetListOfString (dict, "cutscenesSeen"),
                evilDefeated = SafeGetBool (dict, "evilDefeated"),
                friendSaved = SafeGetBool (dict, "friendSaved"),

                graphicsLevel = (GraphicsLevel)(SafeGetInt (dict, "graphicsLevel")),

                introComplete = SafeGetBool (dict, "introComplete"),
                lastLevel = SafeGetInt (dict, "lastLevel"),
                levelsUnlocked = SafeGetInt (dict, "levelsUnlocked"),

                musicVolume = SafeGetFloat (dict, "musicVolume"),
                selectedFriend = SafeGetShort (dict, "selectedFriend"),
                selectedKey = SafeGetShort (dict, "selectedKey"),
                selectedPickaxe = SafeGetShort (dict, "selectedPickaxe"),

                selectedSketchbookTab = (DrawingType)(SafeGetInt (dict, "selectedSketchbookTab")),
                selectedStickman = SafeGetShort (dict, "selectedStickman"),
                selectedSword = SafeGetShort (dict, "selectedSword"),
                selectedTool = (ToolType)(SafeGetInt (dict, "selectedTool")),

                sharingExplained = SafeGetBool (dict, "sharingExplained"),
                hasShared = SafeGetBool (dict, "hasShared"),

                sketchbookCollected = SafeGetBool (dict, "sketchbookCollected"),
                soundVolume = SafeGetFloat (dict, "soundVolume"),
                timesOpened = SafeGetInt (dict, "timesOpened"),

                lastCheckedForAchievements = SafeGetDate (dict, "lastCheckedForAchievements"),
                currentLanguage = SafeGetInt (dict, "currentLanguage"),
                lastAdShown = SafeGetDate(dict, "lastAdShown")
            };
        }

        /// <summary>
        /// Returns default(DrawingData) when the text is not a JSON object, whereas the other
        /// readers build a new instance.
        /// </summary>
        private static DrawingData DeserializeDrawingData (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<String, object>;
            if (dict == null) {
                return default(DrawingData);
            }

            return new DrawingData {
                type = (DrawingType)(SafeGetInt (dict, "type")),
                lastModified = SafeGetDate (dict, "lastModified"),
                name = SafeGetString (dict, "name"),
                lines = SafeGetLines (dict, "lines")
            };
        }

        /// <summary>
        /// Each of the five collections is rebuilt by SafeGetDictionaryOfDrawingData, so a missing
        /// collection loads as null.
        /// </summary>
        private static DrawingSaveData DeserializeDrawingSaveData (string json)
        {
            var dict = DeltaDNA.MiniJSON.Json.Deserialize (json) as Dictionary<String, object>;
            if (dict == null) {
                return new DrawingSaveData ();
            }

            return new DrawingSaveData {
                friends = SafeGetDictionaryOfDrawingData (dict, "friends"),
                keys = SafeGetDictionaryOfDrawingData (dict, "keys"),
                pickaxes = SafeGetDictionaryOfDrawingData (dict, "pickaxes"),
                stickmen = SafeGetDictionaryOfDrawingData (dict, "stickmen"),
                swords = SafeGetDictionaryOfDrawingData (dict, "swords")
            };
        }

        /// <summary>
        /// Any non-string value, such as a number, comes back as null, the same as a missing key.
        /// </summary>
        private static string SafeGetString (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                return (value as string);
            } else {
                return null;
            }
        }

        /// <summary>
        /// Only a JSON true or false unboxes to bool; a number such as 1 or the string "true"
        /// raises InvalidCastException and yields false.
        /// </summary>
        private static bool SafeGetBool (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                try {
                    return (bool)value;
                } catch (InvalidCastException) { }
            }
            return false;
        }

        /// <summary>
        /// MiniJSON stores whole numbers as long, so the value is unboxed as long and then
        /// narrowed. A double such as 2.5 fails the unbox and gives 0. A long beyond int range
        /// wraps, so 4294967297 becomes 1.
        /// </summary>
        private static int SafeGetInt (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                try {
                    return (int)((long)value);
                } catch (InvalidCastException) { }
            }
            return 0;
        }

        /// <summary>
        /// Negative longs wrap: -1 becomes 4294967295.
        /// </summary>
        private static uint SafeGetUInt (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                try {
                    return (uint)((long)value);
                } catch (InvalidCastException) { }
            }
            return 0;
        }

        /// <summary>
        /// Values outside short range wrap when narrowed: 70000 becomes 4464 (70000 minus 65536).
        /// </summary>
        private static short SafeGetShort (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                try {
                    return (short)((long)value);
                } catch (InvalidCastException) { }
            }
            return 0;
        }

        /// <summary>
        /// Accepts both number forms MiniJSON produces, long for whole numbers and double
        /// otherwise, so 3 and 3.0 both give 3f. A string or bool gives 0.
        /// </summary>
        private static float SafeGetFloat (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
                try {
                    if (value is long) {
                        return (float)((long)value);
                    }
                    return (float)((double)value);
                } catch (InvalidCastException) { }
            }
            return 0.0f;
        }

        /// <summary>
        /// Accepts two string forms. A missing, empty or unparsable value, or one that parses to
        /// year 1, returns RandomDate instead of DateTime.MinValue.
        /// </summary>
        private static DateTime SafeGetDate (Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue (key, out value);
            if (success) {
				string date = value as string;
				if(!String.IsNullOrEmpty(date)) {
	                if (date.Contains("Date")) { // Older format from Json .NET
						// For example, "/Date(1000+0100)/" becomes "1000+0100" here. The offset
						// after + or - is then cut off and ignored, leaving 1000, which yields the
						// epoch plus one second.
						date = date.Replace("/Date(", String.Empty).Replace(")/", String.Empty);
						var plusIdx = date.IndexOf("+");
						if(plusIdx == -1) {
							// A leading minus is also found here, so "-5" splits into an empty
							// first part, fails TryParse, and returns RandomDate.
							plusIdx = date.IndexOf("-");
						}
						if(plusIdx != -1) {
							var parts = date.Split(new [] { '-', '+' });
							date = parts[0];
						}
						long msSinceBase;
						if(!Int64.TryParse(date, out msSinceBase)) {
							return RandomDate();
						}
						// A zero count is treated as an unset date rather than as the epoch
						// itself.
						if(msSinceBase == 0) {
							return RandomDate();
						}
						// The result has DateTimeKind.Unspecified and takes no time zone offset
						// into account.
						return new DateTime(1970, 1, 1).AddMilliseconds(msSinceBase);
					}
				DateTime d;
				// Strings written by this class end in Z. With DateTimeStyles.None, TryParse
				// converts such a string to local time with Kind Local, and the branch below turns
				// it back into UTC.
				if (DateTime.TryParse (value as string, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) {
					// Year 1 means the stored value was DateTime.MinValue, so it is treated as
					// unset.
					if(d.Year == 1) {
						return RandomDate();
					}
					if(d.Kind == DateTimeKind.Local) {
						return d.ToUniversalTime();
					}
					// Values of kind Utc or Unspecified are returned unchanged.
					return d;
				}
			}
			}
			return RandomDate();
		}

		/// <summary>
		/// Returns null when the key is missing or its value is not an array. Entries that are not
		/// whole numbers become 0, which keeps the list the same length as the JSON array.
		/// </summary>
		private static List<int> SafeGetListOfInt (Dictionary<string, object> dictionary, string key)
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var lst = value as List<object>;
				if (lst != null) {
					var result = new List<int> ();
					foreach (object val in lst) {
						try {
							result.Add ((int)((long)val));
						} catch (InvalidCastException) {
							result.Add (0);
						}
					}
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike most of the list readers, always returns a list, empty when the key is missing or
		/// its value is not an array. Non-string entries are kept as null so positions match the
		/// JSON array.
		/// </summary>
		private static List<string> SafeGetListOfString (Dictionary<string, object> dictionary, string key)
		{
			var result = new List<string> ();
			object value;
            var success = dictionary.TryGetValue (key, out value);
			if (success) {
                var lst = value as List<object>;
				if (lst != null) {
					foreach (object val in lst) {
						result.Add (val as string);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null when the key is missing or its value is not an array. Entries that are not
		/// JSON objects are skipped, so the result can be shorter than the array. Each drawing is
		/// read from the four keys written by SerializeDrawing.
		/// </summary>
		private static List<DrawingData> SafeGetListOfDrawingData (Dictionary<string, object> dictionary, string key)
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var lst = value as List<object>;
				if (lst != null) {
					var result = new List<DrawingData> ();
					foreach (object val in lst) {
						var parsed = val as Dictionary<String, object>;
						if (parsed == null) {
							continue;
						}

						result.Add (new DrawingData {
							type = (DrawingType)(SafeGetInt (parsed, "type")),
							lastModified = SafeGetDate (parsed, "lastModified"),
							name = SafeGetString (parsed, "name"),
							lines = SafeGetLines (parsed, "lines")
						});
					}
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// The convert delegate maps the stored long to T, so each caller chooses the enum cast.
		/// Entries that are not longs, such as doubles or strings, are replaced by convert(0L)
		/// rather than dropped. A missing key, or a value that is not an array, gives an empty list
		/// rather than null.
		/// </summary>
		private static List<T> SafeGetListOfEnum<T> (Dictionary<string, object> dictionary, string key, Func<long, T> convert) where T : struct
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var lst = value as List<object>;
				if (lst != null) {
					var result = new List<T> ();
					foreach (object val in lst) {
						try {
							result.Add (convert ((long)val));
						} catch (InvalidCastException) {
							result.Add (convert (0L));
						}
					}
					return result;
				}
			}
			return new List<T> ();
		}

		/// <summary>
		/// Keys are parsed back from the strings SerializeObject wrote. Convert.ToInt16 throws
		/// FormatException for a non-numeric key and OverflowException outside -32768 to 32767, and
		/// that exception propagates out of this method. Keys such as "12" and "012" both map to
		/// 12, and the later one wins. Values that are not objects are skipped, and a missing key
		/// or a value that is not an object returns null.
		/// </summary>
		private static Dictionary<short, DrawingData> SafeGetDictionaryOfDrawingData (Dictionary<string, object> dictionary, string key)
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var dict = value as Dictionary<string, object>;
				if (dict != null) {
					var result = new Dictionary<short, DrawingData> ();
					foreach (var pair in dict) {
						var d = pair.Value as Dictionary<string, object>;
						if (d == null) {
							continue;
						}

						result [Convert.ToInt16 (pair.Key)] = new DrawingData {
							type = (DrawingType)(SafeGetInt (d, "type")),
							lastModified = SafeGetDate (d, "lastModified"),
							name = SafeGetString (d, "name"),
							lines = SafeGetLines (d, "lines")
						};
					}
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Entries that are not objects are skipped, and each point's coordinates default to 0 when
		/// missing. A missing key, or a value that is not an array, returns null.
		/// </summary>
		private static List<Vector3Data> SafeGetListOfVector3 (Dictionary<string, object> dictionary, string key)
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var lst = value as List<object>;
				if (lst != null) {
					var result = new List<Vector3Data>();
					foreach (object val in lst) {
						var d = val as Dictionary<string, object>;
						if (d == null) {
							continue;
						}

						result.Add(new Vector3Data {
							x = SafeGetFloat(d, "x"),
							y = SafeGetFloat(d, "y"),
							z = SafeGetFloat(d, "z")
						});
					}
					return result;
				}
			}
			return null;
		}

        /// <summary>
        /// Reads the w, x, y, z keys that SerializeDrawing writes for line colors. A missing key,
        /// or a value that is not an object, gives default(Vector4Data) with all components zero.
        /// </summary>
        private static Vector4Data SafeGetVector4(Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue(key, out value);
            if (success)
            {
                var dict = value as Dictionary<string, object>;
                if (dict != null)
                {
                    return new Vector4Data
                    {
                        w = SafeGetFloat(dict, "w"),
                        x = SafeGetFloat(dict, "x"),
                        y = SafeGetFloat(dict, "y"),
                        z = SafeGetFloat(dict, "z")
                    };
                }
            }
            return default(Vector4Data);
        }

		/// <summary>
		/// A missing key, or a value that is not an object, gives default(Vector3Data), the zero
		/// vector; DeserializeDLCData uses this for lastSpawn.
		/// </summary>
		private static Vector3Data SafeGetVector3 (Dictionary<string, object> dictionary, string key)
		{
			object value;
			var success = dictionary.TryGetValue (key, out value);
			if (success) {
				var dict = value as Dictionary<string, object> ;
				if (dict != null) {
					return new Vector3Data {
						x = SafeGetFloat (dict, "x"),
						y = SafeGetFloat (dict, "y"),
						z = SafeGetFloat (dict, "z")
					};
				}
			}
			return default(Vector3Data);
		}

        /// <summary>
        /// Rebuilds each line from the keys SerializeDrawing writes, and a key missing inside a
        /// line falls back to that helper's default. When the "lines" key itself is missing or its
        /// value is not an array, the result is null.
        /// </summary>
        private static List<LineData> SafeGetLines(Dictionary<string, object> dictionary, string key)
        {
            object value;
            var success = dictionary.TryGetValue(key, out value);
            if (success)
            {
                var lines = value as List<object>;
                if (lines != null)
                {
                    var result = new List<LineData>();
                    foreach (var val in lines)
                    {
                        var line = val as Dictionary<string, object>;

                        result.Add(new LineData
                        {
                            thickness = SafeGetFloat(line, "thickness"),
                            color = SafeGetVector4(line, "color"),
                            points = SafeGetListOfVector3(line, "points"),
                            zIndex = SafeGetInt(line, "zIndex"),
							simplified = SafeGetBool(line, "simplified")
                        });
                    }
                    return result;
                }
                return null;
            }
            return null;
        }
				
		/// <summary>
		/// Fallback for unreadable dates: adds Random.Next() milliseconds (0 to 2,147,483,646) to
		/// the Unix epoch, so the result falls somewhere in roughly the first 24.8 days after it,
		/// with Kind Unspecified.
		/// </summary>
		static DateTime RandomDate() {
			var start = new DateTime(1970, 1, 1);
			return start.AddMilliseconds(_rand.Next());
		}
	}
}
