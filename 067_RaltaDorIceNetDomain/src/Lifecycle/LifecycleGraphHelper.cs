/*
 * Renders lifecycle state graphs as a PNG image plus an HTML client-side image map by building
 * Graphviz DOT text and running the dot program on it. Each public DrawGraph overload builds the
 * DOT text with its matching CreateDotFile and hands it to DrawWithDot. One overload covers an
 * object's current state and the states it can be promoted to; the other covers a whole lifecycle
 * with highlighted states and transitions. DrawWithDot caches results in the request's HttpContext
 * cache, keyed by a hash of the DOT text, so identical graphs are rendered once. Node colours are
 * layered from configuration: a base style by initial, terminal or standard state, then a custom
 * style per type name, then deactivated and selected overrides. GenerateLegendTable uses the same
 * configuration to build a web table of state types and their fill colours.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Web;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using Cached = RaltaDor.IceNet.Domain.Lifecycle.Cached;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Lifecycle
{
	/// <summary>
	/// Holds no per-call state besides the repository, so one instance can serve several DrawGraph
	/// calls.
	/// </summary>
	public class LifecycleGraphHelper
	{
		/// <summary>
		/// Used to read the per-repository lifecycle configuration and to look up object types by
		/// name.
		/// </summary>
		private IRepository mRepository;

		public LifecycleGraphHelper(IRepository pRepository)
		{
			mRepository = pRepository;
		}

		/// <summary>
		/// Cache entry that pairs the rendered PNG bytes with the image-map text, so a cache hit
		/// restores both outputs at once.
		/// </summary>
		public class LifecycleCache
		{
			public LifecycleCache(byte[] image, string map)
			{
				Image = image;
				Map = map;
			}

			public byte[] Image;
			public string Map;
		}

		/// <summary>
		/// Draws the lifecycle of pObject with its current state styled as selected. When readOnly
		/// is false, the promotable states for userName are computed, and only those get links;
		/// every other state gets the deactivated style.
		/// </summary>
		public void DrawGraph(ILifecycleable pObject, string userName, UrlTemplate mapUrlTemplate,
			bool readOnly, out byte[] outputFileContent, out string outputFileContentMap)
		{
			string infoFileContent = CreateDotFile(pObject, userName, mapUrlTemplate, readOnly);
			DrawWithDot(infoFileContent, out outputFileContent, out outputFileContentMap);
		}

		/// <summary>
		/// Draws every state of pLifecycle. Both highlight lists must be non-null, because Contains
		/// is called on them for each state and transition.
		/// </summary>
		public void DrawGraph(ILifecycle pLifecycle, UrlTemplate mapUrlTemplate,
			List<string> pHighlightStateIds, List<string> pHighlightTransitionIds,
			out byte[] outputFileContent, out string outputFileContentMap)
		{
			string infoFileContent = CreateDotFile(pLifecycle, mapUrlTemplate,
				pHighlightStateIds, pHighlightTransitionIds);
			DrawWithDot(infoFileContent, out outputFileContent, out outputFileContentMap);
		}

		private void DrawWithDot(string pInfoFileContent, out byte[] pOutputFileContent, out string pOutputFileContentMap)
		{
			// The key is the hex SHA-1 of the DOT text in Encoding.Default bytes. Any change in
			// styling, highlighting or URLs changes the text and therefore gives a separate cache
			// entry.
			string key = CollectionUtils.ConvertToHexString(SecurityUtils.ComputeSha1Hash(Encoding.Default.GetBytes(pInfoFileContent)));

			// Needs a current HTTP request, since both the lookup and the later insert go through
			// its cache.
			HttpContext ctx = HttpContext.Current;
			object cachedContent = ctx.Cache.Get(key);
			if (cachedContent != null)
			{
				LifecycleCache cached = (LifecycleCache) cachedContent;
				pOutputFileContent = cached.Image;
				pOutputFileContentMap = cached.Map;
				return;
			}

			String tmpDir = Path.GetTempPath();
			// GUID-based names stop concurrent renders from overwriting each other's files in the
			// shared temp directory.
			String fileId = Guid.NewGuid().ToString();
			String infoFile = Path.Combine(tmpDir, fileId + ".dot");

			File.WriteAllText(infoFile, pInfoFileContent);

			// The folder holding dot comes from the per-repository configuration; an empty value
			// is reported as a configuration error.
			string dotPath = RepositoryConfigBase<LifecycleConfig>.Settings[mRepository].DotPath;
			if (String.IsNullOrEmpty(dotPath))
			{
				ExceptionUtils.ThrowConfigurationError(null, "Lifecycle rendering (dot) configuration is missing.");
			}

			// These names are relative and resolve against the process working directory, tmpDir,
			// set below.
			String outputFile = fileId + ".png";
			String outputFileMap = fileId + ".map";

			Process p = new Process();
			// Graphviz's program is dot.exe on Windows and dot elsewhere (Debian's graphviz: /usr/bin/dot).
			p.StartInfo.FileName = Path.Combine(dotPath, Path.DirectorySeparatorChar == '\\' ? "dot.exe" : "dot");
			p.StartInfo.WorkingDirectory = tmpDir;
			// A single dot run writes both outputs, because each -o applies to the -T before it,
			// e.g. -Tcmapx -o"<id>.map" -Tpng -o"<id>.png" "<tmp>\<id>.dot".
			p.StartInfo.Arguments = String.Format("-Tcmapx -o\"{0}\" -Tpng -o\"{1}\" \"{2}\"",
				outputFileMap, outputFile, infoFile);
			p.StartInfo.UseShellExecute = false;
			p.Start();
			// Blocks until dot exits so both files are complete before they are read. If dot wrote
			// nothing, the reads below throw.
			p.WaitForExit();

			string outputFilePath = Path.Combine(tmpDir, outputFile);
			string outputFileMapPath = Path.Combine(tmpDir, outputFileMap);

			pOutputFileContent = File.ReadAllBytes(outputFilePath);
			pOutputFileContentMap = File.ReadAllText(outputFileMapPath);

			// With KeepFiles set, the .dot, .png and .map files stay in the temp directory.
			if (!RepositoryConfigBase<LifecycleConfig>.Settings[mRepository].KeepFiles)
			{
				File.Delete(infoFile);
				File.Delete(outputFilePath);
				File.Delete(outputFileMapPath);
			}

			// finally insert output into cache
			LifecycleCache newCached = new LifecycleCache(pOutputFileContent,
				pOutputFileContentMap);
			// Inserted with no expiration or dependency, so the entry stays until the cache evicts
			// it.
			ctx.Cache.Insert(key, newCached);
		}

		private string CreateDotFile(ILifecycleable pObject, string pUserName,
			UrlTemplate pMapUrlTemplate, bool pReadOnly)
		{
			StringBuilder strBuilder = new StringBuilder();

			IState objectState = pObject.LifecycleableState;
			if (objectState == null)
			{
				throw new ApplicationException(
					String.Format("Lifecycle state not assigned for object [ID={0}].", pObject.Id)
				);
			}
			// The state is looked up in the cached definition configuration, whose Lifecycle gives
			// the full state list together with the outgoing transitions.
			Cached.LifecycleState objectGraphState = RepositoryConfigBase<Cached.LifecycleDefinitionConfig>.Settings[mRepository].GetStateById(objectState.Id);

			Cached.LifecycleDefinition objectGraphLifecycle = objectGraphState.Lifecycle;

			// Up to 10 states are laid out left to right via rankdir=LR; with 11 or more, dot's
			// default top-to-bottom layout is kept.
			bool displayHorizontal = objectGraphLifecycle.States.Count <= 10;

			List<string> promoteableStateIds = new List<string>();
			// In read-only mode this list stays empty, which suppresses both the state links and
			// the deactivated styling below.
			if (!pReadOnly)
			{
				foreach (IState promoteableState in pObject.GetPromoteableStates(pUserName))
				{
					promoteableStateIds.Add(promoteableState.Id);
				}
			}

			LifecycleConfig cfg = RepositoryConfigBase<LifecycleConfig>.Settings[mRepository];

			strBuilder.Append("digraph lifecycle {\n");
			if (displayHorizontal)
			{
				strBuilder.Append("rankdir=LR;");
			}
			strBuilder.Append("\n");

			foreach (Cached.LifecycleState state in objectGraphLifecycle.States)
			{
				string stateURL = null;
				// A state is linked only if it is promotable and a state template is set; the
				// template gets the state id as {0}.
				if (promoteableStateIds.Contains(state.Id) && !String.IsNullOrEmpty(pMapUrlTemplate.StateUrlTemplate))
				{
					stateURL = String.Format(",URL=\"{0}\"",
						String.Format(pMapUrlTemplate.StateUrlTemplate, state.Id)
					);
				}

				string stateColor = null;
				string stateFillColor = null;
				double statePenWidth = 0;
				// Initial is tested before terminal, so a state flagged as both gets the Initial
				// style.
				if (state.IsInitial)
				{
					stateColor = cfg.Style.Initial.Color;
					stateFillColor = cfg.Style.Initial.FillColor;
					statePenWidth = cfg.Style.Initial.PenWidth;
				}
				else if (state.IsTerminal)
				{
					stateColor = cfg.Style.Terminal.Color;
					stateFillColor = cfg.Style.Terminal.FillColor;
					statePenWidth = cfg.Style.Terminal.PenWidth;
				}
				else
				{
					stateColor = cfg.Style.Standard.Color;
					stateFillColor = cfg.Style.Standard.FillColor;
					statePenWidth = cfg.Style.Standard.PenWidth;
				}
				// A custom style keyed by the state's type name overrides only the attributes it
				// sets: a null colour or a pen width of 0 or less keeps the earlier value.
				if (cfg.Style.Custom.ContainsKey(state.TypeName))
				{
					LifecycleConfig.StyleConfig customStyle = 
						cfg.Style.Custom[state.TypeName];
					if (customStyle.Color != null)
					{
						stateColor = customStyle.Color;
					}
					if (customStyle.FillColor != null)
					{
						stateFillColor = customStyle.FillColor;
					}
					if (customStyle.PenWidth > 0)
					{
						statePenWidth = customStyle.PenWidth;
					}
				}

				// Applied after the custom style, so in editable mode every non-promotable state
				// shows the deactivated look.
				if (!pReadOnly && !promoteableStateIds.Contains(state.Id))
				{
					LifecycleConfig.StyleConfig deactivatedStyle = cfg.Style.Deactivated;
					if (deactivatedStyle.Color != null)
					{
						stateColor = deactivatedStyle.Color;
					}
					if (deactivatedStyle.FillColor != null)
					{
						stateFillColor = deactivatedStyle.FillColor;
					}
					if (deactivatedStyle.PenWidth > 0)
					{
						statePenWidth = deactivatedStyle.PenWidth;
					}
				}
				// Applied last, so the object's current state ends with the selected style even if
				// it was deactivated above.
				if (state.Id == objectGraphState.Id)
				{
					LifecycleConfig.StyleConfig selectedStyle = cfg.Style.Selected;
					if (selectedStyle.Color != null)
					{
						stateColor = selectedStyle.Color;
					}
					if (selectedStyle.FillColor != null)
					{
						stateFillColor = selectedStyle.FillColor;
					}
					if (selectedStyle.PenWidth > 0)
					{
						statePenWidth = selectedStyle.PenWidth;
					}
				}

				// Only the label is escaped; the raw state id is used as the DOT node name.
				// Invariant formatting writes a pen width of 1.5 as "1.5", never "1,5", which dot
				// would reject.
				strBuilder.Append(
					state.Id + String.Format(
						"[label=\"{0}\",color=\"{1}\",shape=\"{2}\"{3},fillcolor=\"{4}\",penwidth={5},fontsize=8,fontname=\"Helvetica\",style=filled];\n",
						JsEscape(state.DisplayName),
						stateColor,
						"box",
						!String.IsNullOrEmpty(stateURL) ? stateURL : "",
						stateFillColor,
						statePenWidth.ToString(CultureInfo.InvariantCulture.NumberFormat)
					)
				);
			}

			// Edges are written after all nodes, one per outgoing transition, in fixed black with
			// no links.
			foreach (Cached.LifecycleState state in objectGraphLifecycle.States)
			{
				foreach (Cached.LifecycleTransition transition in state.TransitionsOut)
				{
					strBuilder.Append(
						String.Format("{0} -> {1} [style=filled,color=\"#000000\",arrowsize=0.75];\n",
							state.Id,
							transition.StateTo.Id
						)
					);
				}
			}

			strBuilder.Append("}");
			return strBuilder.ToString();
		}

		/// <summary>
		/// Lifecycle-wide variant. There is no current state and no deactivated styling;
		/// highlighting comes from the two id lists.
		/// </summary>
		private string CreateDotFile(ILifecycle pLifecycle, UrlTemplate pMapUrlTemplate,
			List<string> pHighlightStates, List<string> pHighlightTransitions)
		{
			StringBuilder strBuilder = new StringBuilder();

			IState[] states = pLifecycle.LifecycleStates;
			bool displayHorizontal = states.Length <= 10;

			LifecycleConfig cfg = RepositoryConfigBase<LifecycleConfig>.Settings[mRepository];

			strBuilder.Append("digraph lifecycle {\n");
			if (displayHorizontal)
			{
				strBuilder.Append("rankdir=LR;");
			}
			strBuilder.Append("\n");

			foreach (IState state in states)
			{
				string stateURL = null;
				// Unlike the object overload, every state is linked whenever a state template is
				// set.
				if (!String.IsNullOrEmpty(pMapUrlTemplate.StateUrlTemplate))
				{
					stateURL = String.Format(",URL=\"{0}\"",
						String.Format(pMapUrlTemplate.StateUrlTemplate, state.Id)
					);
				}

				string stateColor = null;
				string stateFillColor = null;
				double statePenWidth = 0;
				// Initial and terminal are recognised by type membership, using the repository
				// types looked up by name for each state.
				if (state.IsOf(mRepository.GetObjTypeByName("IceNet.Lifecycle.InitialState")))
				{
					stateColor = cfg.Style.Initial.Color;
					stateFillColor = cfg.Style.Initial.FillColor;
					statePenWidth = cfg.Style.Initial.PenWidth;
				}
				else if (state.IsOf(mRepository.GetObjTypeByName("IceNet.Lifecycle.TerminalState")))
				{
					stateColor = cfg.Style.Terminal.Color;
					stateFillColor = cfg.Style.Terminal.FillColor;
					statePenWidth = cfg.Style.Terminal.PenWidth;
				}
				else
				{
					stateColor = cfg.Style.Standard.Color;
					stateFillColor = cfg.Style.Standard.FillColor;
					statePenWidth = cfg.Style.Standard.PenWidth;
				}
				if (cfg.Style.Custom.ContainsKey(state.ObjType.Name))
				{
					LifecycleConfig.StyleConfig customStyle = 
						cfg.Style.Custom[state.ObjType.Name];
					if (customStyle.Color != null)
					{
						stateColor = customStyle.Color;
					}
					if (customStyle.FillColor != null)
					{
						stateFillColor = customStyle.FillColor;
					}
					if (customStyle.PenWidth > 0)
					{
						statePenWidth = customStyle.PenWidth;
					}
				}

				// Highlighted states take the Selected style last, with the same keep-if-unset
				// rule as the custom style.
				if (pHighlightStates.Contains(state.Id))
				{
					LifecycleConfig.StyleConfig selectedStyle = cfg.Style.Selected;
					if (selectedStyle.Color != null)
					{
						stateColor = selectedStyle.Color;
					}
					if (selectedStyle.FillColor != null)
					{
						stateFillColor = selectedStyle.FillColor;
					}
					if (selectedStyle.PenWidth > 0)
					{
						statePenWidth = selectedStyle.PenWidth;
					}
				}

				strBuilder.Append(
					state.Id + String.Format(
						"[label=\"{0}\",color=\"{1}\",shape=\"{2}\"{3},fillcolor=\"{4}\",penwidth={5},fontsize=8,fontname=\"Helvetica\",style=filled];\n",
						JsEscape(LifecycleUtils.GetDisplayName(state)),
						stateColor,
						"box",
						!String.IsNullOrEmpty(stateURL) ? stateURL : "",
						stateFillColor,
						statePenWidth.ToString(CultureInfo.InvariantCulture.NumberFormat)
					)
				);
			}

			foreach (IState state in pLifecycle.LifecycleStates)
			{
				// Each transition is drawn from this state to its TransitionToState, and gets a
				// link when a transition template is set.
				foreach (ITransition transition in state.TransitionFromStateReverse)
				{
					string transitionURL = null;
					if (!String.IsNullOrEmpty(pMapUrlTemplate.TransitionUrlTemplate))
					{
						transitionURL = String.Format(",URL=\"{0}\"",
							String.Format(pMapUrlTemplate.TransitionUrlTemplate, transition.Id)
						);
					}

					// Edges take the whole Selected or Standard style as is, with no merging from
					// other styles.
					LifecycleConfig.StyleConfig style;
					if (pHighlightTransitions.Contains(transition.Id))
					{
						style = cfg.Style.Selected;
					}
					else
					{
						style = cfg.Style.Standard;
					}

					strBuilder.Append(
						String.Format("{0} -> {1} [style=filled{2},color=\"{3}\",penwidth={4},arrowsize=0.75];\n",
							state.Id,
							transition.TransitionToState.Id,
							!String.IsNullOrEmpty(transitionURL) ? transitionURL : "",
							style.Color,
							style.PenWidth.ToString(CultureInfo.InvariantCulture.NumberFormat)
						)
					);
				}
			}

			strBuilder.Append("}");
			return strBuilder.ToString();
		}

		/// <summary>
		/// Lists every subtype of the State type, one row each. Types are resolved through
		/// pRepository, while the colours come from the configuration of mRepository.
		/// </summary>
		public Table GenerateLegendTable(IRepository pRepository)
		{
			LifecycleConfig cfg = RepositoryConfigBase<LifecycleConfig>.Settings[mRepository];

			Table t = new Table();
			TableBuilder tb = new TableBuilder(t, null, null);

			foreach (IObjType stateType in ModelUtils.GetAllSubtypes(pRepository.GetObjTypeByName("IceNet.Lifecycle.State")))
			{
				tb.NewRow();
				// The first cell holds a single space and acts as a colour swatch; the second cell
				// holds the type's display name.
				TableCell c = tb.NewCell(" ");
				c.Style["width"] = "25px";
				string stateColor = null;
				// The name comparison also catches the base type itself, alongside its subtypes.
				// Only fill colours are used, in the same initial, terminal, standard, then custom
				// order as the graph nodes.
				if (stateType.Name == "IceNet.Lifecycle.InitialState" || stateType.IsSubtypeOf(pRepository.GetObjTypeByName("IceNet.Lifecycle.InitialState")))
				{
					stateColor = cfg.Style.Initial.FillColor;
				}
				else if (stateType.Name == "IceNet.Lifecycle.TerminalState" || stateType.IsSubtypeOf(pRepository.GetObjTypeByName("IceNet.Lifecycle.TerminalState")))
				{
					stateColor = cfg.Style.Terminal.FillColor;
				}
				else
				{
					stateColor = cfg.Style.Standard.FillColor;
				}
				if (cfg.Style.Custom.ContainsKey(stateType.Name))
				{
					LifecycleConfig.StyleConfig customStyle =
						cfg.Style.Custom[stateType.Name];
					if (customStyle.FillColor != null)
					{
						stateColor = customStyle.FillColor;
					}
				}
				c.Style["background-color"] = stateColor;
				c.Style["border"] = "solid 1px #000000";
				tb.NewCell(ModelUtils.GetDisplayName(stateType));
			}
			return t;
		}

		/// <summary>
		/// Escapes double quotes, newlines and backslashes so the text fits inside a quoted DOT
		/// label, e.g. A "B" becomes A \"B\". All other characters pass through unchanged, and a
		/// null input throws.
		/// </summary>
		private string JsEscape(string input)
		{
			StringBuilder output = new StringBuilder(input.Length);
			for (int i = 0; i < input.Length; i++)
			{
				char currentChar = input[i];
				switch (currentChar)
				{
					case '\"':
						output.Append("\\\"");
						break;
					case '\n':
						output.Append(@"\n");
						break;
					case '\\':
						output.Append(@"\\");
						break;
					default:
						output.Append(currentChar);
						break;
				}
			}

			return output.ToString();
		}

		/// <summary>
		/// Holds composite format strings whose {0} is filled with a state or transition id to
		/// build the image-map URLs.
		/// </summary>
		public struct UrlTemplate
		{
			private string mStateUrlTemplate;
			private string mTransitionUrlTemplate;

			public UrlTemplate(string StateUrlTemplate, string transitionUrlTemplate)
			{
				mStateUrlTemplate = StateUrlTemplate;
				mTransitionUrlTemplate = transitionUrlTemplate;
			}

			public string StateUrlTemplate
			{
				get { return mStateUrlTemplate; }
				set { mStateUrlTemplate = value; }
			}

			public string TransitionUrlTemplate
			{
				get { return mTransitionUrlTemplate; }
				set { mTransitionUrlTemplate = value; }
			}

			/// <summary>
			/// Both templates are null here, so neither states nor transitions receive links.
			/// </summary>
			public static UrlTemplate Empty
			{
				get { return new UrlTemplate(); }
			}
		}
	}
}
