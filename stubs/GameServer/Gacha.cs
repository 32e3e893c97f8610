// Stand-in of the game server: the special gachas, each a pair (one draw, ten draws) sharing the state of its group
// ("rule" of the gacha in data.json): step-up (the step and meter move with each draw), box (each unit of the box once,
// until reset), select (draws from the units the player chose), medal (a medal item draws; a unit may be chosen
// first), scratch (each draw scratches a panel of a sheet), fortune (a pool of ranks that runs out).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace GameServer
{
	using Obj = Dictionary<string, object>;

	public static partial class Handlers
	{
		static void RegisterGacha()
		{
			On("GetStepUp", c => GachaOf(c) == null ? Rescode(1) : new Obj { { "stepup_info", One(StepUp(c, GachaOf(c))) } });

			On("BoxGachaGetUnitList", c => GachaOf(c) == null ? Rescode(1) : Box(c, GachaOf(c)));
			On("BoxGachaReset", c => {
				var gacha = GachaOf(c);
				if (gacha == null) {
					return Rescode(1);
				}
				GroupState(c, gacha)["drawn"] = new List<object>();
				return Box(c, gacha);
			});

			On("GetSelectGachaLineup", c => GachaOf(c) == null ? Rescode(1) : new Obj { { "gacha_list", Cards(c.State, State.Ints(GachaOf(c)["lineup"])) } });
			On("SelectGachaGetUnitList", c => GachaOf(c) == null ? Rescode(1) : new Obj { { "select_card_list", Cards(c.State, Selected(c, GachaOf(c))) } });
			On("SelectGachaSetUnitList", c => SetSelected(c, false));
			On("GetSelectMedalGachaLineup", c => GachaOf(c) == null ? Rescode(1) : new Obj { { "gacha_list", Cards(c.State, State.Ints(GachaOf(c)["lineup"])) } });
			On("SelectMedalGachaSetUnitList", c => SetSelected(c, true));

			On("GetScratchList", c => GachaOf(c) == null ? Rescode(1) : new Obj { { "scratch_pannel_list", Sheet(c, GachaOf(c)) }, { "next_scratch_num", 1 } });
			On("SetScratchedPos", c => {
				var gacha = GachaOf(c);
				var state = gacha == null ? null : GroupState(c, gacha);
				var pending = state == null || !state.ContainsKey("pending") ? new List<object>() : (List<object>)state["pending"];
				bool free = gacha != null && c.Int("pos") >= 0 && c.Int("pos") < Convert.ToInt32(Rule(gacha)["cells"]) && !Sheet(c, gacha).Cast<Obj>().Any(p => Convert.ToInt32(p["scratched_pos"]) == c.Int("pos"));
				if (!free || !pending.Remove(c.Int("scratch_pannel_id"))) {
					return Rescode(1);
				}
				Sheet(c, gacha).Add(new Obj { { "scratch_pannel_id", c.Int("scratch_pannel_id") }, { "scratched_pos", c.Int("pos") }, { "item_name", Panel(c, gacha, c.Int("scratch_pannel_id"))["item_name"] } });
				return new Obj();
			});
			On("ResetScratch", c => {
				var gacha = GachaOf(c);
				if (gacha == null) {
					return Rescode(1);
				}
				Sheet(c, gacha).Clear();
				return new Obj();
			});

			// Fortune: rescode 2 when the pool is empty, 3 when fewer than ten are left.
			On("GetFortune", c => {
				var gacha = GachaOf(c);
				if (gacha == null) {
					return Rescode(1);
				}
				var ranks = Fortune(c, gacha);
				int left = ranks.Sum(r => Convert.ToInt32(r["count"]));
				return new Obj { { "rescode", left == 0 ? 2 : left < 10 ? 3 : 0 }, { "fortune_info", ranks.Cast<object>().ToList() } };
			});
		}

		static Obj GachaOf(Call c) { return c.State.Find("gachas", "gacha_id", c.Int("gacha_id")); }

		static Obj Rule(Obj gacha) { return gacha.ContainsKey("rule") ? (Obj)gacha["rule"] : new Obj(); }

		static string Mode(Obj gacha) { return Rule(gacha).ContainsKey("mode") ? (string)Rule(gacha)["mode"] : string.Empty; }

		// The player's state of a gacha group (both gachas of a pair share it).
		static Obj GroupState(Call c, Obj gacha)
		{
			string key = "gacha_" + Rule(gacha)["group"];
			if (!c.User.Settings.ContainsKey(key)) {
				c.User.Settings[key] = new Obj { { "stage", 0 }, { "step", 0 }, { "meter_value", 0 }, { "drawn", new List<object>() }, { "sheet", new List<object>() } };
			}
			return (Obj)c.User.Settings[key];
		}

		// The units of a draw, chosen by the gacha's mode; null when the box or the pool cannot give them.
		static List<int> Pick(Call c, Obj gacha, int count)
		{
			var lineup = State.Ints(gacha["lineup"]);
			var state = Rule(gacha).ContainsKey("group") ? GroupState(c, gacha) : null;
			switch (Mode(gacha)) {
			case "box":
				var drawn = (List<object>)state["drawn"];
				var left = Enumerable.Range(0, lineup.Count).Where(i => !drawn.Contains(i)).ToList();
				if (left.Count < count) {
					return null;
				}
				var picked = left.OrderBy(i => RandomNumberGenerator.GetInt32(1000)).Take(count).ToList();
				drawn.AddRange(picked.Cast<object>());
				return picked.Select(i => lineup[i]).ToList();
			case "select":
				var chosen = Selected(c, gacha);
				return Enumerable.Range(0, count).Select(n => chosen[RandomNumberGenerator.GetInt32(chosen.Count)]).ToList();
			case "medal":
				if (state.ContainsKey("selected")) {
					int card = Convert.ToInt32(state["selected"]);
					state.Remove("selected");
					return new[] { card }.Concat(Roll(gacha, count - 1)).ToList();
				}
				break;
			case "fortune":
				var ranks = Fortune(c, gacha);
				if (ranks.Sum(r => Convert.ToInt32(r["count"])) < count) {
					return null;
				}
				var cards = new List<int>();
				var won = new List<object>();
				for (int n = 0; n < count; n++) {
					int roll = RandomNumberGenerator.GetInt32(ranks.Sum(r => Convert.ToInt32(r["count"])));
					var rank = ranks.First(r => (roll -= Convert.ToInt32(r["count"])) < 0);
					rank["count"] = Convert.ToInt32(rank["count"]) - 1;
					rank["run_count"] = Convert.ToInt32(rank["run_count"]) + 1;
					cards.Add(Convert.ToInt32(rank["card_id"]));
					won.Add(rank);
				}
				state["won"] = won;
				return cards;
			}
			return Roll(gacha, count);
		}

		// Units by the weights of the lineup.
		static List<int> Roll(Obj gacha, int count)
		{
			var lineup = State.Ints(gacha["lineup"]);
			var weights = State.Ints(gacha["weights"]);
			var cards = new List<int>();
			for (int n = 0; n < count; n++) {
				int roll = RandomNumberGenerator.GetInt32(weights.Sum()), i = 0;
				while (roll >= weights[i]) {
					roll -= weights[i++];
				}
				cards.Add(lineup[i]);
			}
			return cards;
		}

		// What a draw of a special gacha adds to the reply: the step-up's new step, the scratch panels won, the fortune's
		// ranks won (as the draw's presents: present_id the rank's place from 0, message_text its name).
		static void AfterDraw(Call c, Obj gacha, int draws, Obj reply)
		{
			var rule = Rule(gacha);
			if (Mode(gacha) == "fortune") {
				reply["present_list"] = ((List<object>)GroupState(c, gacha)["won"]).Cast<Obj>().Select(r => (object)new Obj {
					{ "present_id", Convert.ToInt32(r["rank"]) - 1 }, { "contents_type", 2 }, { "contents_id", -1 }, { "card_id", r["card_id"] }, { "amount", 1 },
					{ "name", c.State.MasterCard(Convert.ToInt32(r["card_id"]))["card_name"] }, { "message_text", r["name"] }
				}).ToList();
			}
			if (Mode(gacha) == "stepup") {
				var state = GroupState(c, gacha);
				int steps = Convert.ToInt32(rule["steps"]), meterMax = State.Ints(rule["meter_max"]).Last();
				int step = Convert.ToInt32(state["step"]) + 1;
				state["stage"] = step >= steps ? 1 : state["stage"];
				state["step"] = step % steps;
				state["meter_value"] = Math.Min(meterMax, Convert.ToInt32(state["meter_value"]) + draws);
				reply["stepup_info"] = One(StepUp(c, gacha));
			}
			if (Mode(gacha) == "scratch") {
				var state = GroupState(c, gacha);
				var panels = (List<object>)rule["panels"];
				var panel = (Obj)panels[RandomNumberGenerator.GetInt32(panels.Count)];
				if (!state.ContainsKey("pending")) {
					state["pending"] = new List<object>();
				}
				((List<object>)state["pending"]).Add(panel["scratch_pannel_id"]);
				c.State.AddPresent(c.User, (Obj)panel["reward"]);
				var sheet = Sheet(c, gacha);
				var complete = new List<object>();
				// A sheet whose cells will all be scratched is complete: its bonus goes to the present box and a new sheet starts.
				if (sheet.Count + ((List<object>)state["pending"]).Count >= Convert.ToInt32(rule["cells"])) {
					complete = sheet.Concat(((List<object>)state["pending"]).Select(id => (object)new Obj { { "scratch_pannel_id", id }, { "scratched_pos", -1 }, { "item_name", Panel(c, gacha, Convert.ToInt32(id))["item_name"] } })).ToList();
					c.State.AddPresent(c.User, (Obj)rule["complete_reward"]);
				}
				reply["scratch_pannel_list"] = sheet;
				reply["scratched_pannel"] = One(Without(panel, "reward"));
				reply["scratch_comp_item"] = complete;
				reply["scratch_comp_message"] = complete.Count > 0 ? (string)rule["complete_message"] : string.Empty;
				reply["next_scratch_num"] = 1;
				if (complete.Count > 0) {
					sheet.Clear();
					((List<object>)state["pending"]).Clear();
				}
			}
		}

		static Obj StepUp(Call c, Obj gacha)
		{
			var state = GroupState(c, gacha);
			return new Obj { { "meter_max", Rule(gacha)["meter_max"] }, { "meter_value", state["meter_value"] }, { "stage", state["stage"] }, { "step", state["step"] } };
		}

		static Obj Box(Call c, Obj gacha)
		{
			var lineup = State.Ints(gacha["lineup"]);
			var drawn = (List<object>)GroupState(c, gacha)["drawn"];
			return new Obj {
				{ "box_card_list", Cards(c.State, lineup) }, { "box_card_list_flag", Enumerable.Range(0, lineup.Count).Select(i => (object)(drawn.Contains(i) ? 1 : 0)).ToList() },
				{ "box_card_list_limited", lineup.Select(i => (object)0).ToList() }
			};
		}

		// The units a select gacha draws from: the player's choice, else the gacha's default choice.
		static List<int> Selected(Call c, Obj gacha)
		{
			var state = GroupState(c, gacha);
			return State.Ints(state.ContainsKey("chosen") ? state["chosen"] : Rule(gacha)["default"]);
		}

		// Select gacha: the units chosen (is_write false answers the default choice); medal gacha: the one unit the next
		// draw gives.
		static Obj SetSelected(Call c, bool medal)
		{
			var gacha = GachaOf(c);
			var ids = c.Ints("card_ids");
			if (gacha == null || ids.Count == 0 || ids.Any(id => !State.Ints(gacha["lineup"]).Contains(id)) || (!medal && ids.Count != State.Ints(Rule(gacha)["default"]).Count)) {
				return !medal && gacha != null && c.Int("is_write") == 0 ? new Obj { { "select_card_list", Cards(c.State, State.Ints(Rule(gacha)["default"])) } } : Rescode(1);
			}
			if (c.Int("is_write") == 1) {
				GroupState(c, gacha)[medal ? "selected" : "chosen"] = medal ? (object)ids[0] : ids.Cast<object>().ToList();
			}
			return new Obj { { "select_card_list", Cards(c.State, ids) } };
		}

		static List<object> Sheet(Call c, Obj gacha) { return (List<object>)GroupState(c, gacha)["sheet"]; }

		static Obj Panel(Call c, Obj gacha, int id)
		{
			return ((List<object>)Rule(gacha)["panels"]).Cast<Obj>().First(p => Convert.ToInt32(p["scratch_pannel_id"]) == id);
		}

		// The pool of a fortune gacha: each rank with its unit, its count left and drawn.
		static List<Obj> Fortune(Call c, Obj gacha)
		{
			var state = GroupState(c, gacha);
			if (!state.ContainsKey("ranks")) {
				state["ranks"] = ((List<object>)Json.Copy(Rule(gacha)["ranks"])).Cast<Obj>().Select(r => With(r, "count", r["all_count"], "run_count", 0)).Cast<object>().ToList();
			}
			return ((List<object>)state["ranks"]).Cast<Obj>().ToList();
		}
	}
}
