/*
 * Holds one room of a level as layer grids of things, mechanisms and alternate-tileset flags, plus
 * lighting, start position and room attributes, and loads and saves it as XML. Editor operations
 * such as indexer writes, merge toggles, edge trims and expansions, and tileset and lighting
 * cycling change the grids and then raise LayerChanged, LightingChanged, AttributesChanged or
 * AltTilesetChanged so listeners can redraw. The constructor allocates the layers at 26 by 15, and
 * Width and Height then mark how much of them is in use; edge expansion stops at those same sizes.
 * At play time PopulateActorList turns each used cell into actors. ReadXml reads child elements in
 * the order WriteXml writes them and finishes by upgrading deprecated things through
 * ConvertLegacyData.
 */
using TelraNix;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.Actors.Kinematics;
using TelraNix.Bastille.Camera;
using TelraNix.Bastille.Editor.RoomEdit;
using TelraNix.Bastille.Physics;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TelraNix.Bastille.LevelData
{
	/// <summary>
	/// Implements IXmlSerializable by hand; GetSchema throws NotImplementedException, so only
	/// ReadXml and WriteXml do work.
	/// </summary>
	public class RoomDef : IXmlSerializable
	{
		//Don't just change these numbers -- there are IDs that need to change
		//to match
		public static readonly Color[] OutdoorLightColors = new Color[]{Color.White,Color.LightBlue,Color.Orange,Color.Red,Color.Purple,Color.Blue};

		/// <summary>
		/// Cell where the player appears, in grid coordinates; edge trims and expansions shift it
		/// and clamp it inside Width and Height.
		/// </summary>
		public Point StartPosition;
		/// <summary>
		/// Private; outside code reaches cells through the indexer, which checks layer rules and
		/// raises LayerChanged, or through the Proxy.
		/// </summary>
		RoomLayersDef Layers;
		
		public RoomLightingDef Lighting;

		public TileSets DefaultTileset;
		
		public Songs DefaultSong = Songs.Silence;

		/// <summary>
		/// Written as an attribute by WriteXml and read back only when the attribute is present;
		/// null by default.
		/// </summary>
		public string ScriptName;

		/// <summary>
		/// One shared background ornament, placed under the player's start cell when its backdrop
		/// yields no actor (see PopulateActorList).
		/// </summary>
		public static readonly ThingDef BackgroundFillThing = new ThingDef (ThingTypes.BackgroundOrnament);
		public RoomDef()
		{
			// Default and largest room size; ExpandEdge refuses to grow past 26 columns or 15 rows
			// because the layers below are allocated at this size.
			Width   = 26;
			Height  = 15;

			Layers = new RoomLayersDef(Width, Height);

			Lighting = new RoomLightingDef();

			ScriptName = null;
			// ReadXml keeps this value when the AltTileset attribute is missing.
			AltTileset = TileSets.Prison;
		}

		/// <summary>
		/// Copies every setting except ID and event subscribers, so the clone starts with ID 0 and
		/// no listeners. Lighting and layers are copied through their own Clone methods.
		/// </summary>
		public RoomDef Clone()
		{
			var clone = new RoomDef();

			clone.Width = Width;
			clone.Height = Height;
			clone.StartPosition = StartPosition;
			clone.Lighting = Lighting.Clone();
			clone.DefaultSong = DefaultSong;
			clone.DefaultTileset = DefaultTileset;
			clone.ScriptName = ScriptName;
			clone.Layers = Layers.Clone();
			clone.AltTileset = AltTileset;
			clone.EnvironmentFxType = EnvironmentFxType;

			return clone;
		}

		/// <summary>
		/// Four parallel grids indexed [x, y], one per layer; AltTileset holds 1 where a cell
		/// builds with the room's alternate tileset and 0 where it uses the zone tileset.
		/// </summary>
		public class RoomLayersDef
		{
			public ThingDef[,] Background;
			public ThingDef [ , ]			Main;
			public MechanismDef[ , ] Mechanism;
			public byte[,] AltTileset;

			public RoomLayersDef(int width, int height)
			{
				Main = new ThingDef[width, height];
				Background = new ThingDef[width, height];
				Mechanism = new MechanismDef[width, height];
				AltTileset = new byte[width, height];
			}
			/// <summary>
			/// Stores the arrays as given, without copying; Clone passes in freshly cloned arrays.
			/// </summary>
			public RoomLayersDef(ThingDef[,] background, ThingDef[,] main, MechanismDef[,] mechanism, byte[,] altTileset)
			{
				Background = background;
				Main = main;
				Mechanism = mechanism;
				AltTileset = altTileset;
			}

			public void SizeChanged(int width, int height)
			{
				//No-op.
				//Array.Resize doesn't preserve 2d arrays correctly
				//It makes the array just go right along, not respecting the width of each row
				//When each row is replaced by one 16 wide when widened to 25, it just spills it across the whole range of the array in a list.
			}

			/// <summary>
			/// Array.Clone makes shallow copies: each new grid has the same dimensions and element
			/// values, so assigning a cell in the clone leaves the original grid's cell as it was.
			/// </summary>
			public RoomLayersDef Clone()
			{
				return new RoomLayersDef((ThingDef[,])Background.Clone(), (ThingDef[,])Main.Clone(), (MechanismDef[,])Mechanism.Clone(), (byte[,])AltTileset.Clone()); 
			}

		}

		/// <summary>
		/// Lighting for one room: an outdoor color chosen by index into OutdoorLightColors, and
		/// four light levels, a top and a bottom for each of foreground and background.
		/// </summary>
		public class RoomLightingDef
		{
			public int OutdoorColorIndex;
			/// <summary>
			/// Indexes OutdoorLightColors directly, so OutdoorColorIndex has to stay between 0 and
			/// 5; NextOutdoorLightIndex wraps it, while ReadXml stores whatever number the file
			/// holds.
			/// </summary>
			public Color OutdoorColor { get { return OutdoorLightColors[OutdoorColorIndex]; } }
			public LightLevels ForegroundLevel { get; set; }
			public LightLevels ForegroundLevelBottom { get; set; }
			public LightLevels BackgroundLevel { get; set; }
			public LightLevels BackgroundLevelBottom { get; set; }
			/// <summary>
			/// Integer offsets saved as LuminanceBias and WhitePointBias; both default to 0 and are
			/// optional when reading XML.
			/// </summary>
			public int TargetLuminanceBias, WhitePointBias;

			public RoomLightingDef()
			{
				// Index 1 selects Color.LightBlue from OutdoorLightColors.
				OutdoorColorIndex = 1;
				ForegroundLevel = LightLevels.Afternoon;
				ForegroundLevelBottom = LightLevels.Afternoon;
				BackgroundLevel = LightLevels.Afternoon;
				BackgroundLevelBottom = LightLevels.Afternoon;

				TargetLuminanceBias = 0;
				WhitePointBias = 0;
			}

			public RoomLightingDef Clone()
			{
				var clone = new RoomLightingDef();

				clone.OutdoorColorIndex = OutdoorColorIndex;
				clone.ForegroundLevel = ForegroundLevel;
				clone.ForegroundLevelBottom = ForegroundLevelBottom;
				clone.BackgroundLevel = BackgroundLevel;
				clone.BackgroundLevelBottom = BackgroundLevelBottom;
				clone.TargetLuminanceBias = TargetLuminanceBias;
				clone.WhitePointBias = WhitePointBias;

				return clone;
			}
		}
		
		/// <summary>
		/// Json.NET converter for the 2D ThingDef and MechanismDef grids. It writes an object
		/// holding a Size array [width, height] and then a Things or Mechanisms array with one
		/// object per cell, row by row; each cell passes through that type's Proxy as a
		/// string-keyed dictionary.
		/// </summary>
		public class RoomLayerSerializer : JsonConverter
		{
			public override bool CanConvert( Type objectType )
			{
				if( objectType == typeof( ThingDef[ , ] ) )
					return true;

				if( objectType == typeof( MechanismDef[ , ] ) )
					return true;

				return false;
			}

			/// <summary>
			/// Reads the layout WriteJson writes. For a 26 by 15 grid it expects Size [26, 15] and
			/// then 390 cell objects, filling x fastest within each row y. A missing size value
			/// throws InvalidDataException.
			/// </summary>
			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				reader.CheckTokenAndAdvance(JsonToken.StartObject);

				reader.ReadNamedPropertyAndAdvance("Size");
				reader.CheckToken(JsonToken.StartArray);
				// ReadAsInt32 moves to the next token and returns its integer value, or null when
				// that token is a JSON null.
				int? layerWidth = reader.ReadAsInt32();
				int? layerHeight = reader.ReadAsInt32();

				if(layerWidth == null || layerHeight == null)
					throw new InvalidDataException("Mangled thing object");

				// Steps from the height value onto the closing bracket of Size, which the next
				// call checks and moves past.
				reader.Read();

				reader.CheckTokenAndAdvance(JsonToken.EndArray);

				bool isThing;

				// The requested type decides which property name to expect and which grid to fill;
				// any other type is rejected.
				if(objectType == typeof(ThingDef[,]))
					isThing = true;
				else if(objectType == typeof(MechanismDef[,]))
					isThing = false;
				else
					throw new InvalidDataException();

				reader.ReadNamedPropertyAndAdvance(isThing ? "Things" : "Mechanisms");
				reader.CheckTokenAndAdvance(JsonToken.StartArray);

				ThingDef[,] things = null;
				MechanismDef[,] mechanisms = null;

				if(isThing)
					things = new ThingDef[layerWidth.Value, layerHeight.Value];
				else
					mechanisms = new MechanismDef[layerWidth.Value, layerHeight.Value];

				// One dictionary and one proxy of each kind are reused for every cell; dict is
				// cleared before each Populate so keys from the previous cell cannot carry over.
				var dict = new Dictionary<string, object>();
				var thingProxy = new ThingDef.Proxy();
				var mechProxy = new MechanismDef.Proxy();

				for(int y = 0, yle = layerHeight.Value; y < yle; y++)
					for(int x = 0, xle = layerWidth.Value; x < xle; x++)
					{
						reader.CheckToken(JsonToken.StartObject);

						dict.Clear();
						// Populate fills dict from the current cell object and leaves the reader
						// on its EndObject token, which the next line checks and steps past.
						serializer.Populate(reader, dict);

						reader.CheckTokenAndAdvance(JsonToken.EndObject);

						if(isThing)
							things[x, y] = thingProxy.FromDictionary(dict, serializer);
						else
							mechanisms[x, y] = mechProxy.FromDictionary(dict, serializer);
					}


				reader.CheckTokenAndAdvance(JsonToken.EndArray);
				reader.CheckToken(JsonToken.EndObject);

				// Returned as object so both grid types share one return path.
				return isThing ? (object)things : mechanisms;
			}

			/// <summary>
			/// Writes Size from GetLength(0) and GetLength(1), so a grid indexed [x, y] gives
			/// [width, height]. Cells go out with y outer and x inner, the same order ReadJson
			/// fills them.
			/// </summary>
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				var things = value as ThingDef[,];
				var mechanisms = value as MechanismDef[,];
				bool isThing = (things != null);

				Array arrayObject = isThing ? (Array) things : mechanisms;

				writer.WriteStartObject();

				writer.WritePropertyName("Size");
				writer.WriteStartArray();

				writer.WriteValue(arrayObject.GetLength(0));
				writer.WriteValue(arrayObject.GetLength(1));

				writer.WriteEndArray();

				writer.WritePropertyName(isThing ? "Things" : "Mechanisms");
				writer.WriteStartArray();

				var thingProxy = new ThingDef.Proxy();
				var mechProxy = new MechanismDef.Proxy();
				var dict = new Dictionary<string, object>();

				for(int y = 0, yle = arrayObject.GetLength(1); y < yle; y++)
					for(int x = 0, xle = arrayObject.GetLength(0); x < xle; x++)
					{
						dict.Clear();

						if(isThing)
							thingProxy.ToDictionary(things[x, y], dict);
						else
							mechProxy.ToDictionary(mechanisms[x, y], dict);

						serializer.Serialize(writer, dict);
					}

				writer.WriteEndArray();
				writer.WriteEndObject();
			}

		}

		/// <summary>
		/// foreach over a 2D array visits every allocated cell, including cells outside the current
		/// Width and Height, and stops at the first SleepingSheep in the main layer.
		/// </summary>
		public bool HasOrb { 
			get {
				foreach (var thing in Layers.Main)
				{
					if (thing.ThingType == ThingTypes.SleepingSheep)
						return true;
				}
				return false;
			} 
		}

		/// <summary>
		/// InstanceID of the first SecretKeyBarrier met while walking the whole main grid, or 0
		/// when there is none.
		/// </summary>
		public int SealedOrbRequirement
		{
			get
			{
				foreach (var thing in Layers.Main)
					if (thing.ThingType == ThingTypes.SecretKeyBarrier)
						return thing.InstanceID;

				return 0;
			}
		}

		/// <summary>
		/// Same whole-grid search as HasOrb, here for a GhostAnimalTablet.
		/// </summary>
		public bool HasGhostAnimalTablet
		{
			get
			{
				foreach (var thing in Layers.Main)
				{
					if (thing.ThingType == ThingTypes.GhostAnimalTablet)
						return true;
				}

				return false;
			}
		}


		/// <summary>
		/// Room-wide tileset for cells flagged in Layers.AltTileset. The setter is private, so it
		/// changes only through the methods below, which raise AltTilesetChanged, or through
		/// ReadXml and the Proxy.
		/// </summary>
		public TileSets AltTileset { get; private set; }
		public void NextAltTileset()
		{
			// Cycles forward and wraps back to Prison once the value reaches TOTAL_REGIONS;
			// PrevAltTileset wraps the other way to Overgrowth.
			AltTileset = ((TileSets)((int)AltTileset + 1));
			if (AltTileset >= TileSets.TOTAL_REGIONS)
				AltTileset = TileSets.Prison;

			// Raised with null event args; listeners read the new value from AltTileset.
			AltTilesetChanged(this, null);
		}
		public void PrevAltTileset()
		{
			AltTileset = ((TileSets)((int)AltTileset - 1));
			// Compared as an int because a step below the lowest value gives a negative number,
			// which is caught here and wrapped.
			if ((int)AltTileset < 0)
				AltTileset = TileSets.Overgrowth;

			AltTilesetChanged(this, null);
		}
		/// <summary>
		/// Sets or clears one cell's flag, then raises LayerChanged for both the Main and Backdrop
		/// locations of that cell, since PopulateActorList builds the actors of both layers there
		/// with the tileset this flag picks.
		/// </summary>
		public void SetAltTileset(RoomLocation loc, bool useAltTileset)
		{
			Layers.AltTileset[loc.X, loc.Y] = (byte)(useAltTileset ? 1 : 0);
			var foregroundLoc = new RoomLocation(loc.X, loc.Y, RoomLayers.Main);
			LayerChanged(this, foregroundLoc);
			var backgroundLoc = new RoomLocation(loc.X, loc.Y, RoomLayers.Backdrop);
			LayerChanged(this, backgroundLoc);
		}
		/// <summary>
		/// Ignores loc.Layer; the flag belongs to the cell as a whole.
		/// </summary>
		internal bool GetAltTileset(RoomLocation loc)
		{
			return Layers.AltTileset[loc.X, loc.Y] != 0;
		}

		public int ID { get; set; }
		/// <summary>
		/// Private setters: only the constructor, edge trims and expansions, ReadXml and the Proxy
		/// resize the room.
		/// </summary>
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>
		/// Shorthands for the background and main grids, both indexed [x, y].
		/// </summary>
		ThingDef[,] BgLayer { get { return Layers.Background; } }
		ThingDef[,] MainLayer { get { return Layers.Main; } }
		internal EnvironmentFxTypes EnvironmentFxType { get; private set; }

		/// <summary>
		/// The increment happens before the comparison, so with six colors index 5 becomes 6 and
		/// wraps to 0.
		/// </summary>
		public void NextOutdoorLightIndex()
		{
			if ((++Lighting.OutdoorColorIndex) >= OutdoorLightColors.Length)
				Lighting.OutdoorColorIndex = 0;
			OnLightingChanged();
		}
		/// <summary>
		/// Background lights take their color from the outdoor color when read (see the indexer),
		/// so each one in the used area gets a LayerChanged to be redrawn before LightingChanged is
		/// raised.
		/// </summary>
		public void OnLightingChanged()
		{
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					var thing = BgLayer[x, y];
					if (thing.ThingType == ThingTypes.BackgroundLight)
						LayerChanged(this, new RoomLocation(x, y, RoomLayers.Backdrop));
				}
			}

			if (LightingChanged != null)
				LightingChanged(this, null);
		}

		/// <summary>
		/// Steps the chosen layer one level forward and wraps past Midnight back to HighNoon. An
		/// unknown layer changes nothing but still raises the change events.
		/// </summary>
		public void NextLightLevel(LightingLayers layer)
		{
			if (layer == LightingLayers.Foreground)
			{
				// ++ on the property reads, increments and stores the enum before the comparison,
				// so a level that steps past Midnight is replaced with HighNoon.
				if ((++Lighting.ForegroundLevel) > LightLevels.Midnight)
					Lighting.ForegroundLevel = LightLevels.HighNoon;
			}
			else if (layer == LightingLayers.ForegroundBottom)
			{
				if ((++Lighting.ForegroundLevelBottom) > LightLevels.Midnight)
					Lighting.ForegroundLevelBottom = LightLevels.HighNoon;
			}
			else if (layer == LightingLayers.Background)
			{
				if ((++Lighting.BackgroundLevel) > LightLevels.Midnight)
					Lighting.BackgroundLevel = LightLevels.HighNoon;
			}
			else if (layer == LightingLayers.BackgroundBottom)
			{
				if ((++Lighting.BackgroundLevelBottom) > LightLevels.Midnight)
					Lighting.BackgroundLevelBottom = LightLevels.HighNoon;
			}

			OnLightingChanged();
		}

		/// <summary>
		/// Builds a default-size room with walls on every border cell of the main layer and the
		/// player starting at (2, 9). i runs over rows and j over columns, so the grid is written
		/// [j, i].
		/// </summary>
		public static RoomDef BuildEnclosedRoom()
		{
			RoomDef ret = new RoomDef();
			ret.StartPosition = new Point(2,9);

			for (int i = 0; i < ret.Height; ++i)
			{
				for (int j = 0; j < ret.Width; ++j)
				{
					if(i == 0 || i == ret.Height - 1 || j == 0 || j == ret.Width - 1)
					{
						ret.MainLayer[j, i] = new ThingDef(ThingTypes.Wall);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Scans the main layer row by row within Width and Height, so the first match is the
		/// top-most, then left-most; returns MapPosition.Empty when nothing matches.
		/// </summary>
		public MapPosition FindFirstInstanceOf(ThingTypes thingType)
		{
			for(int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++ )
				{
					if(MainLayer[x, y].ThingType == thingType)
						return new MapPosition(x,y);
				}
			}

			return MapPosition.Empty;
		}

		/// <summary>
		/// Creates actors for every used cell and adds them to actorList. Cells flagged in
		/// Layers.AltTileset build with the room's AltTileset, the rest with zoneTileset. The
		/// player's entry cell is handled apart: unless a Door actor built from a thing is among
		/// its actors, its usual actors are dropped and an entrance door decoration plus a backdrop
		/// actor are added instead.
		/// </summary>
		public void PopulateActorList(List<Actor> actorList, TileSets zoneTileset, bool startPlayerOnSecretExit)
		{
			MapPosition playerBegin = new MapPosition(StartPosition.X, StartPosition.Y);
			// Entering through a secret exit starts the player at the first SecretDoor in the main
			// layer instead of at StartPosition.
			if (startPlayerOnSecretExit)
				playerBegin = FindFirstInstanceOf(ThingTypes.SecretDoor);
			
			for (int j = 0; j < Height; j++)
			{
				for (int i = 0; i < Width; i++)
				{
					// Backdrop location of this cell, used only when the player starts here.
					var sloc = new RoomLocation(i,j,RoomLayers.Backdrop);

					var setTileset = Layers.AltTileset[i, j] != 0 ? AltTileset : zoneTileset;
					var actors = Actor.CreateActors(this, setTileset, i, j);

					bool skipActorCreation = false;

					if(playerBegin.X == i && playerBegin.Y == j)
					{
						skipActorCreation = true;

						if(actors.Length > 0)
						{
							foreach(var actor in actors)
							{
								if(actor.SourceDef.IsThing && actor is Door)
									skipActorCreation = false;
							}
						}

						//handle the player entering near a door
						if(skipActorCreation)
						{
							EntranceDoorBackgroundDecoration eDoor = new EntranceDoorBackgroundDecoration(setTileset);
							eDoor.Spawn(sloc);
							actorList.Add(eDoor);

							// Reads through the indexer, so a BackgroundLight backdrop gets the
							// current outdoor color before its actor is made.
							Actor backgroundActor = Actor.Create(this[sloc].Thing, setTileset, sloc);

							if(backgroundActor != null)
							{
								actorList.Add(backgroundActor);
								backgroundActor.SourceDef = BgLayer[i, j];
							}
							else
							{
								// When the backdrop yields no actor, this room's backdrop cell
								// itself is replaced with BackgroundFillThing, so the change stays
								// in this RoomDef after population.
								BgLayer[i, j] = BackgroundFillThing;
								Actor a = Actor.Create(BackgroundFillThing, setTileset, sloc);
								a.SourceDef = BackgroundFillThing;
								actorList.Add(a);
							}

						}
					}

					if(!skipActorCreation)
						foreach(var actor in actors)
							actorList.Add(actor);
				}

			}
		}

		/// <summary>
		/// True only for a stationary kinematic actor whose body takes part in intersections, whose
		/// clipper clips something and whose material is not indestructible; null gives false.
		/// </summary>
		static bool IsWall(KinematicActor ka)
		{
			if (ka == null || !ka.Body.Stationary)
				return false;
			if (ka.KinematicBody.AlwaysIgnoreIntersections || ka.KinematicBody.Clipper.ClipsNothing)
				return false;
			if (ka.Material.Indestructible)
				return false;

			return true;
		}

		/// <summary>
		/// Reads outside the grid return ThingDef.Emptiness instead of throwing, which lets
		/// ValidateMerges look at the neighbours of edge cells.
		/// </summary>
		public ThingOrMechanismDef this[RoomLocation loc] {
			get {
				if (loc.X < 0 || loc.Y < 0 || loc.X >= Width || loc.Y >= Height)
					return ThingDef.Emptiness;
				var type = loc.Layer;
				if (type == RoomLayers.Mechanism)
					return Layers.Mechanism[loc.X, loc.Y];
				else
				{
					ThingDef returnValue;
					if(type == RoomLayers.Backdrop)
						returnValue = BgLayer[loc.X, loc.Y];
					else
						returnValue = MainLayer[loc.X, loc.Y];
					
					// BackgroundLight colors follow the room's current outdoor color whenever they
					// are read.
					if (returnValue.ThingType == ThingTypes.BackgroundLight)
						returnValue.Color = Lighting.OutdoorColor;

					return returnValue;
				}
			}
			// Enforces what each layer may hold: mechanisms only in Mechanism, non-background
			// things only in Main, and background things or Emptiness in Backdrop. A rejected
			// value throws InvalidOperationException before anything is stored; an accepted one
			// raises LayerChanged for loc.
			set {
				//Just handle mechanisms and things separatedly
				if(loc.Layer == RoomLayers.Mechanism)
				{
					if(value.IsThing)
						throw new InvalidOperationException("Cannot add thing to mechanism layer");

					Layers.Mechanism[loc.X, loc.Y] = value.Mechanism;

					if(LayerChanged != null)
						LayerChanged(this, loc);
				}
				else if(loc.Layer == RoomLayers.Main)
				{
					if(value.IsMechanism)
						throw new InvalidOperationException("Cannot add mechanism to thing layer");

					var thing = value.Thing;
					if(thing.IsBackgroundThing)
						throw new InvalidOperationException("Cannot add background thing to main layer.");

					MainLayer[loc.X, loc.Y] = value.Thing;

					if(LayerChanged != null)
						LayerChanged(this, loc);
				}
				else
				{
					if(value.IsMechanism)
						throw new InvalidOperationException("Cannot add mechanism to thing layer");

					var thing = value.Thing;

					if(thing.ThingType == ThingTypes.Emptiness || thing.IsBackgroundThing)
					{
						BgLayer[loc.X, loc.Y] = value.Thing;
					}
					else
						throw new InvalidOperationException("Cannot add foreground thing to background layer.");

					if(LayerChanged != null)
						LayerChanged(this, loc);
				}
			}
		}

		public override string ToString()
		{
			return "ID:" + ID;
		}

		/// <summary>
		/// LayerChanged carries the changed location; the three EventHandler events are raised with
		/// null event args.
		/// </summary>
		internal event RoomChangedEventHandler LayerChanged;
		internal event EventHandler LightingChanged, AttributesChanged, AltTilesetChanged;


		/// <summary>
		/// Toggles the merge flag between pos and its neighbour in direction when the two things
		/// can merge, and returns whether it did. Each pair keeps one flag on its upper or left
		/// cell, MergeDown on the upper and MergeRight on the left, so North and West toggle the
		/// neighbour's flag while South and East toggle pos's own. A second identical call undoes
		/// the first. Returns false at the grid edge.
		/// </summary>
		internal bool TrySetMerge(RoomLocation pos, Directions direction)
		{
			ThingDef thingA, thingB;

			// Any layer other than Main, Mechanism included, uses the background grid.
			var layer = pos.Layer == RoomLayers.Main ? MainLayer : BgLayer;

			switch (direction)
			{
				case Directions.North:
					if (pos.Y <= 0)
						return false;
					thingA = layer[pos.X, pos.Y];
					thingB = layer[pos.X, pos.Y - 1];
					if (thingA.CanMergeWith(thingB))
					{
						// Flips the flag on the grid element itself; LayerChanged names the cell
						// whose flag changed.
						layer[pos.X, pos.Y - 1].MergeDown = !layer[pos.X, pos.Y - 1].MergeDown;
						if (LayerChanged != null)
							LayerChanged(this, new RoomLocation(pos.X, pos.Y - 1, pos.Layer));
						return true;
					}
					return false;

				case Directions.South:
					if (pos.Y >= Height - 1)
						return false;
					thingA = layer[pos.X, pos.Y];
					thingB = layer[pos.X, pos.Y + 1];
					if (thingA.CanMergeWith(thingB))
					{
						layer[pos.X, pos.Y].MergeDown = !layer[pos.X, pos.Y].MergeDown;
						if (LayerChanged != null)
							LayerChanged(this, new RoomLocation(pos.X, pos.Y, pos.Layer));
						return true;
					}
					return false;

				case Directions.West:
					if (pos.X <= 0)
						return false;
					thingA = layer[pos.X, pos.Y];
					thingB = layer[pos.X - 1, pos.Y];
					if (thingA.CanMergeWith(thingB))
					{
						layer[pos.X - 1, pos.Y].MergeRight = !layer[pos.X - 1, pos.Y].MergeRight;
						if (LayerChanged != null)
							LayerChanged(this, new RoomLocation(pos.X - 1, pos.Y, pos.Layer));
						return true;
					}
					return false;

				case Directions.East:
					if (pos.X >= Width - 1)
						return false;
					thingA = layer[pos.X, pos.Y];
					thingB = layer[pos.X + 1, pos.Y];
					if (thingA.CanMergeWith(thingB))
					{
						layer[pos.X, pos.Y].MergeRight = !layer[pos.X, pos.Y].MergeRight;
						if (LayerChanged != null)
							LayerChanged(this, pos); //No offest; this changes the thing we're merging INTO
						return true;
					}
					return false;

				default:
					return false;
			}
		}

		/// <summary>
		/// Called after a cell changes: clears the merge flags the left and upper neighbours point
		/// at this cell when they can no longer merge with it. On row 0 or column 0 the neighbour
		/// read falls outside the grid and returns Emptiness.
		/// </summary>
		internal void ValidateMerges(RoomLocation loc)
		{
			//This code assumes we're always merging to the left or down, so that not everything in the room is constantly merged to the left or down
			
			if(loc.Layer == RoomLayers.Mechanism)
				return;

			var leftloc = loc.Offset(Directions.West);
			var northloc = loc.Offset(Directions.North);
			var current = this[loc];
			var north = this[northloc];
			var left = this[leftloc];

			if(left.Thing.MergeRight)
			{
				if(!left.Thing.CanMergeWith(current.Thing))
				{
					// Copied out, changed and stored back through the indexer, so its layer rules
					// apply and LayerChanged is raised.
					var leftThing = left.Thing;
					leftThing.MergeRight = false;
					this[leftloc] = leftThing;
				}
			}
			if(north.Thing.MergeDown)
			{
				if(!north.Thing.CanMergeWith(current.Thing))
				{
					var northThing = north.Thing;
					northThing.MergeDown = false;
					this[northloc] = northThing;
				}
			}
		}

		/// <summary>
		/// Removes one row or column at the chosen edge, keeping at least 4. North and West first
		/// shift the Main and Background grids toward index 0; South and East only lower Width or
		/// Height, leaving the dropped cells in the array outside the used area. StartPosition
		/// follows the shift and is clamped inside the new size. Other directions throw
		/// NotImplementedException.
		/// </summary>
		internal void TrimEdge(Directions _selectedEdge)
		{
			switch (_selectedEdge)
			{
				case Directions.North:
					if (Height <= 4)
						return;

					//Move all tiles UP
					for (int i = 0; i <= Width - 1; i++)
					{
						// Example with Height 10: rows 1 to 9 move to rows 0 to 8, then Height
						// becomes 9; row 9 keeps its old copy but lies outside the room.
						for (int j = 1; j <= Height - 1; j++)
						{
							MainLayer[i, j - 1] = MainLayer[i, j];
							BgLayer[i, j - 1] = BgLayer[i, j];
						}
					}

					//Shrink
					Height -= 1;

					//Shift player up
					if (--StartPosition.Y < 0) StartPosition.Y = 0;
					break;

				case Directions.South:
					if (Height <= 4)
						return;

					//Shrink
					Height -= 1;

					//Shift player up
					if (StartPosition.Y >= Height)
						StartPosition.Y = Height - 1;
					break;

				case Directions.West:
					if (Width <= 4)
						return;

					//Shift all tiles LEFT
					for (int i = 0; i < Height; i++)
					{
						for (int j = 1; j <= Width - 1; j++)
						{
							MainLayer[j - 1, i] = MainLayer[j, i];
							BgLayer[j - 1, i] = BgLayer[j, i];
						}
					}

					//Shrink
					Width -= 1;

					//Shift player left
					if (--StartPosition.X < 0) StartPosition.X = 0;
					break;

				case Directions.East:
					if (Width <= 4)
						return;

					//Shrink
					Width -= 1;

					//Shift player left
					if (StartPosition.X >= Width)
						StartPosition.X = Width - 1;
					break;

				default:
					throw new NotImplementedException();
			}

			Layers.SizeChanged(Width, Height);

			if (AttributesChanged != null)
				AttributesChanged(this, null);
		}

		/// <summary>
		/// Adds one row or column at the chosen edge, up to 15 rows or 26 columns, the size the
		/// layers are allocated at. North and West shift Main and Background away from index 0
		/// first. The new edge is then filled with walls in Main and Emptiness in Background,
		/// replacing whatever the grids held there, and StartPosition is kept on the same tile.
		/// </summary>
		internal void ExpandEdge(Directions _selectedEdge)
		{
			switch (_selectedEdge)
			{
				case Directions.North:
					if (Height >= 15)
						return;

					//Shift tiles down
					for (int i = 0; i < Width; i++)
					{
						// Runs from the bottom up so each row is copied before it is overwritten.
						// With Height 10 this copies row 9 into row 10 and so on down to row 0
						// into row 1; row 10 is in range because Height is below 15 here.
						for (int j = Height; j > 0; j--)
						{
							MainLayer[i, j] = MainLayer[i, j - 1];
							BgLayer[i, j] = BgLayer[i, j - 1];
						}
					}

					//Expand
					Height += 1;

					//Shift player down
					if (++StartPosition.Y >= Height)
						StartPosition.Y = Height - 1;
					break;

				case Directions.South:
					if (Height >= 15)
						return;

					//Expand
					Height += 1;
					break;

				case Directions.West:
					if (Width >= 26)
						return;

					//Shift tiles right
					for (int i = 0; i < Height; i++)
					{
						for (int j = Width; j > 0; j--)
						{
							MainLayer[j, i] = MainLayer[j - 1, i];
							BgLayer[j, i] = BgLayer[j - 1, i];
						}
					}

					//Expand
					Width += 1;

					//Shift player right
					if (++StartPosition.X >= Width)
						StartPosition.X = Width - 1;
					break;

				case Directions.East:
					if (Width >= 26)
						return;

					//Expand
					Width += 1;
					break;

				default:
					throw new NotImplementedException();
			}

			//Place walls at the edge
			FillEdge(_selectedEdge, new ThingDef(ThingTypes.Wall), ThingDef.Emptiness);

			if (AttributesChanged != null)
				AttributesChanged(this, null);
		}

		/// <summary>
		/// Visits every used cell but writes only those on the chosen edge; other directions write
		/// nothing. The same foreground and background values go into each edge cell.
		/// </summary>
		void FillEdge(Directions edge, ThingDef foregroundThing, ThingDef backgroundThing)
		{
			for (int y = 0; y < Height; y++)
			{
				for (int x = 0; x < Width; x++)
				{
					switch (edge)
					{
						case Directions.North:
							if (y == 0)
							{
								MainLayer[x, y] = foregroundThing;
								BgLayer[x, y] = backgroundThing;
							}
							continue;
						case Directions.South:
							if (y == Height - 1)
							{
								MainLayer[x, y] = foregroundThing;
								BgLayer[x, y] = backgroundThing;
							}
							continue;
						case Directions.West:
							if (x == 0)
							{
								MainLayer[x, y] = foregroundThing;
								BgLayer[x, y] = backgroundThing;
							}
							continue;
						case Directions.East:
							if (x == Width - 1)
							{
								MainLayer[x, y] = foregroundThing;
								BgLayer[x, y] = backgroundThing;
							}
							continue;
						default:
							continue;
					}
					
				}
			}
		}

		/// <summary>
		/// Raises AttributesChanged even when fx equals the current value.
		/// </summary>
		internal void SetEnvironmentFx(EnvironmentFxTypes fx)
		{
			EnvironmentFxType = fx;
			if (AttributesChanged != null)
				AttributesChanged(this, null);
		}

		//ConvertLegacyData are for converting saved rooms from previous a/p board versions to therecurrent board version. 
		internal void ConvertLegacyData()
		{
			// Both thing layers are scanned within Width and Height; each deprecated thing is
			// removed from its layer and its data moved into the mechanism at the same cell. When
			// both layers hold one at the same cell, the second conversion sees the mechanism the
			// first one made.
			foreach (var layer in new[] { Layers.Background, Layers.Main })
				for (int y = 0; y < Height; y++)
					for (int x = 0; x < Width; x++)
					{
						var thing = layer[x, y];
						switch (thing.ThingType)
						{
							case ThingTypes.GhostLightDeprecated:
								ConvertGhostLight(layer, x, y, thing);
								break;

							case ThingTypes.ChainDriverDeprecated:
								ConvertChainDriver(layer, x, y, thing);
								break;

							case ThingTypes.ChainCarDeprecated:
								ConvertChainCar(layer, x, y, thing);
								break;
						}
					}
		}

		/// <summary>
		/// Replaces any mechanism already at the cell.
		/// </summary>
		internal void ConvertGhostLight(ThingDef[,] layer, int x, int y, ThingDef thing)
		{
			layer[x, y] = new ThingDef(ThingTypes.Emptiness);
			Layers.Mechanism[x, y] = new MechanismDef(MechanismTypes.GhostLight)
			{
				GhostLight = new GhostLightDef(thing)
			};
		}

		/// <summary>
		/// An empty mechanism cell gets a new ChainDriver built from the thing. A ChainAnchor there
		/// becomes a ChainDriver that keeps the anchor's GroupID and LinkDirection and is marked as
		/// the anchor. Any other mechanism stays as it is, while the thing is still removed.
		/// </summary>
		internal void ConvertChainDriver(ThingDef[,] layer, int x, int y, ThingDef thing)
		{
			layer[x, y] = new ThingDef(ThingTypes.Emptiness);

			//If there's a backwards ChainAnchor at this location...
			var m = Layers.Mechanism[x, y].MechanismType;
			if (m == MechanismTypes.Emptiness)
			{
				Layers.Mechanism[x, y] = new MechanismDef(MechanismTypes.ChainDriver)
				{
					ChainDriver = new ChainDriverDef(thing)
				};
			}
			else if (m == MechanismTypes.ChainAnchor)
			{
				var anchor = Layers.Mechanism[x, y].ChainAnchor;
				Layers.Mechanism[x, y] = new MechanismDef(MechanismTypes.ChainDriver)
				{
					ChainDriver = new ChainDriverDef(thing)
					{
						GroupID = anchor.GroupID,
						IsAnchor = true,
						LinkDirection = anchor.LinkDirection
					}
				};
			}

		}

		/// <summary>
		/// Like ConvertChainDriver, except that an existing ChainAnchor stays an anchor and is only
		/// flagged as a chain car; any other mechanism is kept and the thing is removed.
		/// </summary>
		internal void ConvertChainCar(ThingDef[,] layer, int x, int y, ThingDef thing)
		{
			layer[x, y] = new ThingDef(ThingTypes.Emptiness);

			var m = Layers.Mechanism[x, y].MechanismType;
			if (m == MechanismTypes.Emptiness)
			{
				Layers.Mechanism[x, y] = new MechanismDef(MechanismTypes.ChainCar)
				{
					ChainCar = new ChainCarDef(thing)
				};
			}
			else if (m == MechanismTypes.ChainAnchor)
			{
				//Make the anchor a car too
				Layers.Mechanism[x, y].ChainAnchor.IsChainCar = true;
			}
		}

		System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Expects the reader on the Room element and then checks child elements in the fixed order
		/// WriteXml writes them: Things, Mechanisms, Lighting, EnvironmentFx, Decorations. Each
		/// check looks only at the current element name, so an element that is missing or out of
		/// order is passed over without error. Width, Height and the required lighting attributes
		/// go through int.Parse and throw when absent or malformed.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			var hasLightingElement = false;

			if(reader.LocalName == "Room")
			{
				if(reader["ID"] != null)
					ID = int.Parse(reader["ID"]);
				if(reader["ScriptName"] != null)
					ScriptName = reader["ScriptName"];
				if(reader["AltTileset"] != null)
					AltTileset = ((TileSets)(int.Parse(reader["AltTileset"])));
				// Values past the known tilesets fall back to Prison.
				if (AltTileset >= TileSets.TOTAL_REGIONS)
					AltTileset = TileSets.Prison;

				StartPosition = reader["PlayerStartPosition"].ToPointFromCleanXml();
		
				// Only the used size changes; the layer grids keep the size the constructor gave
				// them.
				Width = int.Parse(reader["Width"]);
				Height = int.Parse(reader["Height"]);
			}

			if(reader.ReadToFollowing("Things"))
			{
				GetThingsFromElementString(reader.ReadElementContentAsString(), Width, Height, MainLayer, BgLayer);
				// ReadElementContentAsString leaves the reader after the Things end tag;
				// MoveToContent skips whitespace so the next element name can be checked.
				reader.MoveToContent();
			}

			if(reader.LocalName == "Mechanisms")
			{
				var serializedJSON = reader.ReadElementContentAsString();

				// Encodes the element's text as UTF-8 bytes and replaces the whole mechanism grid
				// with the one loaded from that JSON.
				using(var stream = new MemoryStream(Encoding.UTF8.GetBytes(serializedJSON)))
					Layers.Mechanism = Serialization.LoadJSON<MechanismDef[, ]>(stream);
			}

			if(reader.LocalName == "Lighting")
			{
				Lighting.ForegroundLevel = (LightLevels)int.Parse(reader["ForegroundLevel"]);
				if(reader["ForegroundLevelBottom"] != null)
					Lighting.ForegroundLevelBottom = (LightLevels)int.Parse(reader["ForegroundLevelBottom"]);
				Lighting.BackgroundLevel = (LightLevels)int.Parse(reader["BackgroundLevel"]);
				if(reader["BackgroundLevelBottom"] != null)
					Lighting.BackgroundLevelBottom = (LightLevels)int.Parse(reader["BackgroundLevelBottom"]);
				Lighting.OutdoorColorIndex = int.Parse(reader["OutdoorColor"]);
				if(reader["LuminanceBias"] != null)
					Lighting.TargetLuminanceBias = int.Parse(reader["LuminanceBias"]);
				if(reader["WhitePointBias"] != null)
					Lighting.WhitePointBias = int.Parse(reader["WhitePointBias"]);

				reader.Read(); //Read over the starting element for that lighting definition so the next elements can be read
				hasLightingElement = true;
			}

			//Default to non ruined levels to be safe
			if (!hasLightingElement)
			{
				// Only the top levels are reset; the bottom levels keep the Afternoon default from
				// the constructor.
				Lighting.ForegroundLevel = LightLevels.HighNoon;
				Lighting.BackgroundLevel = LightLevels.HighNoon;
			}

			if(reader.LocalName == "EnvironmentFx")
			{
				EnvironmentFxType = (EnvironmentFxTypes)int.Parse(reader["Type"]);

				reader.Read();
			}

			if(reader.LocalName == "Decorations")
			{
				var str = reader.ReadElementContentAsString();
				// Each row starts with 'r', so splitting on it with empty entries removed gives
				// one string per row. Example: "r0101r1100" flags x 1 and 3 on row 0 and x 0 and 1
				// on row 1; any character other than '0' counts as set.
				var lines = str.Split(DecorationSplitSeparator, StringSplitOptions.RemoveEmptyEntries);
				for(int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
				{
					var line = lines[lineIndex];
					for(int tileIndex = 0; tileIndex < line.Length; tileIndex++)
					{
						Layers.AltTileset[tileIndex, lineIndex] = (byte)(line[tileIndex] == '0' ? 0 : 1);
					}
				}
			}

			// Runs on every load, so rooms saved with deprecated things are upgraded in memory.
			ConvertLegacyData();
		}

		/// <summary>
		/// Cells are comma-separated in row-major order, each main thing optionally followed by '^'
		/// and a background thing. Index maps to x = index % roomWidth and y = index / roomWidth;
		/// with width 26, index 27 is (1, 1). Empty entries, such as the one after WriteXml's
		/// trailing comma, and entries past the last row are skipped, leaving those cells
		/// unchanged.
		/// </summary>
		static void GetThingsFromElementString(string inputString, int roomWidth, int roomHeight, ThingDef[,] mainLayer, ThingDef[,] backgroundLayer)
		{
			var arrayString = inputString.Split(new char[] { ',' });

			for(int index = 0; index < arrayString.Length; index++)
			{
				var str = arrayString[index];
				if(str == string.Empty)
					continue;

				var x = index % roomWidth;
				var y = index / roomWidth;

				if(x >= roomWidth || y >= roomHeight)
					continue;

				if(str.Contains('^')) //backgroundthings are sperated by ^ here
				{
					var split = str.Split(new char[] { '^' });
					mainLayer[x, y] = ThingDef.FromSerializedString(split[0]);
					backgroundLayer[x, y] = ThingDef.FromSerializedString(split[1]);
				}
				else
					mainLayer[x, y] = ThingDef.FromSerializedString(str);
			}
		}

		/// <summary>
		/// Jagged [y][x] variant. WriteXml puts a comma after every cell, so a full list splits
		/// into width * height + 1 entries with an empty last one; for 26 by 15 that is 391, and
		/// any other count throws.
		/// </summary>
		static ThingDef[][] GetThingsFromElementString(string inputString, int width, int height)
		{
			var arrayString = inputString.Split(new char[] { ',' });
			if(arrayString.Length - 1 != width * height)
				throw new InvalidOperationException("Wrong number of things found in things list based on dimensions provided.");

			var cells = new ThingDef[height][];
			for(int i = 0; i < height; i++)
				cells[i] = new ThingDef[width];
			for(int j = 0; j < arrayString.Length; j++)
			{
				var str = arrayString[j];
				if(str == string.Empty)
					continue;

				var x = j % width;
				var y = j / width;

				cells[y][x] = ThingDef.FromSerializedString(str);
			}

			return cells;
		}

		/// <summary>
		/// Writes the Room element with its attributes, then the child elements in the order
		/// ReadXml checks for them.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("Room");
			//Writer room things into string

			writer.WriteAttributeString("ID", ID.ToString());
			writer.WriteAttributeString("Width", (Width).ToString());
			writer.WriteAttributeString("Height", (Height).ToString());
			writer.WriteAttributeString("PlayerStartPosition", StartPosition.ToCleanXml());
			writer.WriteAttributeString("ScriptName", ScriptName);
			writer.WriteAttributeString("AltTileset", ((int)AltTileset).ToString());

			writer.WriteStartElement("Things");
		
			// Each cell becomes its main thing's string, then '^' and the background thing's
			// string when the background is not Emptiness, then a comma, including after the last
			// cell.
			for (int j = 0; j < Height; j++)
			{
				for (int i = 0; i < Width; i++)
				{
					writer.WriteString(MainLayer[i, j].ToSerializedString());

					var bgthing = BgLayer[i, j];
					if (bgthing.ThingType != ThingTypes.Emptiness)
					{
						writer.WriteString("^"); //Combine into one valid output
						writer.WriteString(bgthing.ToSerializedString());
					}

					writer.WriteString(",");
				}
			}

			writer.WriteEndElement();
		
			writer.WriteStartElement("Mechanisms");
			using(var stream = new MemoryStream())
			{
				// Stores the mechanism grid as UTF-8 JSON text inside the element, which ReadXml
				// turns back into bytes the same way.
				Serialization.SaveJSON(stream, Layers.Mechanism, Serialization.MakeDefaultSerializer(false));
				writer.WriteValue(Encoding.UTF8.GetString(stream.ToArray()));
			}
			writer.WriteEndElement();


			writer.WriteStartElement("Lighting");
			writer.WriteAttributeString("ForegroundLevel", ((int)Lighting.ForegroundLevel).ToString());
			writer.WriteAttributeString("ForegroundLevelBottom", ((int)Lighting.ForegroundLevelBottom).ToString());
			writer.WriteAttributeString("BackgroundLevel", ((int)Lighting.BackgroundLevel).ToString());
			writer.WriteAttributeString("BackgroundLevelBottom", ((int)Lighting.BackgroundLevelBottom).ToString());
			writer.WriteAttributeString("OutdoorColor", Lighting.OutdoorColorIndex.ToString());
			writer.WriteAttributeString("LuminanceBias", Lighting.TargetLuminanceBias.ToString());
			writer.WriteAttributeString("WhitePointBias", Lighting.WhitePointBias.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("EnvironmentFx");
			writer.WriteAttributeString("Type", ((int)EnvironmentFxType).ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("Decorations");

			// Each row is written as 'r' followed by one number per cell; flags set through
			// SetAltTileset or ReadXml are 0 or 1, so each cell takes one character.
			for(int j = 0; j < Height; j++)
			{
				writer.WriteString("r");
				for(int i = 0; i < Width; i++)
				{
					writer.WriteString(Layers.AltTileset[i, j].ToString());
				}
			}

			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		/// <summary>
		/// Row marker shared by the Decorations writer and reader.
		/// </summary>
		static readonly char[] DecorationSplitSeparator = new char[] { 'r' };

		//A proxy for the room if we ever serialize to JSON
		class Proxy : SerializationProxy<RoomDef>
		{
			/// <summary>
			/// Wraps a RoomDef and exposes its private and internal members, including Layers and
			/// the privately set sizes, as public read-write properties; AltTileset is carried as
			/// an int.
			/// </summary>
			private readonly RoomDef RoomDef;

			public Proxy(RoomDef roomDef)
			{
				RoomDef = roomDef;
			}

			public int ID { get { return RoomDef.ID; } set { RoomDef.ID = value; } }
			public int Width { get { return RoomDef.Width; } set { RoomDef.Width = value; } }
			public int Height { get { return RoomDef.Height; } set { RoomDef.Height = value; } }
			public Point StartPosition { get { return RoomDef.StartPosition; } set { RoomDef.StartPosition = value; } }
			public RoomLayersDef Layers { get { return RoomDef.Layers; } set { RoomDef.Layers = value; } }
			public RoomLightingDef Lighting { get { return RoomDef.Lighting; } set { RoomDef.Lighting = value; } }
			public EnvironmentFxTypes EnvironmentFxType { get { return RoomDef.EnvironmentFxType; } set { RoomDef.EnvironmentFxType = value; } }
			public string ScriptName { get { return RoomDef.ScriptName; } set { RoomDef.ScriptName = value; } }
			public int AltTileset { get { return (int)(RoomDef.AltTileset); } set { RoomDef.AltTileset = ((TileSets)value); } }
		}
	}
}
