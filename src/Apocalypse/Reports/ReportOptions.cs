/*
 * Models the optional properties attached to a business event. ReportOptions holds a list of
 * IReportParameter objects and flattens them into a name-to-value dictionary. A single parameter
 * adds one entry, and a parameter list such as ReportSquad adds one entry per element.
 * ReportGameMode packs the mode and the bot flag into one string, which BusinessEventReporter
 * later searches for "bots".
 */
using System.Collections.Generic;
using System.Linq;
using Apocalypse.GameMenu.UI;
using Apocalypse.Metrics;
using Apocalypse.Services;
using Apocalypse.Services.Network;

namespace Apocalypse.Reports
{

	public class ReportOptions
	{
	    public List<IReportParameter> PassParams;

	    /// <summary>
	    /// Copies the given parameters into a new list; with no arguments the list is empty.
	    /// </summary>
	    public ReportOptions(params IReportParameter[] parameters)
	    {
	        PassParams = new List<IReportParameter>();
	        foreach (var parameter in parameters)
	        {
	            PassParams.Add(parameter);
	        }
	    }

	    /// <summary>
	    /// Dictionary.Add throws ArgumentException on a repeated name, so two parameters with the
	    /// same Name, or two ReportSquad lists, cannot be combined. Parameters that are neither
	    /// single nor list are skipped.
	    /// </summary>
	    public Dictionary<string, object> GetReportProperties()
	    {
	        Dictionary<string, object> parameters = new Dictionary<string, object>();

	        for (int i = 0; i < PassParams.Count; i++)
	        {
	            IReportParameter param = PassParams[i];

	            if (param is ReportSingleParameter) {
	                var singleParam = (ReportSingleParameter) param;
	                parameters.Add(singleParam.Name, singleParam.Value);
	            }

	            if (param is ReportParameterList) {
	                var singleParamList = (ReportParameterList) param;
	                for (int j = 0; j < singleParamList.ParameterList.Count; j++)
	                {
	                    ReportSingleParameter singleParam = singleParamList.ParameterList[j];
	                    parameters.Add(singleParam.Name, singleParam.Value);
	                }
	            }
	        }

	        return parameters;
	    }
	}

    public abstract class ReportSingleParameter : IReportParameter
    {
        public string Name { get; protected set; }
        public string Value { get; protected set; }
    }

    public class ReportCustomParameter : ReportSingleParameter
    {
        public ReportCustomParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    public abstract class ReportParameterList : IReportParameter {
        public List<ReportSingleParameter> ParameterList;
    }

    internal class ReportGameMode : ReportSingleParameter {
        public ReportGameMode(GameSessionData sessionData) {
            SetValues(sessionData.GameMode, sessionData.IsPlayingWithBots);
        }

        public ReportGameMode(LegacyGameMode gameMode)
        {
            SetValues(gameMode.GetGameModeEnum(), gameMode.HasActiveGameplayBots());
        }

        private void SetValues(GameSessionData.Mode gameMode, bool isPlayingWithBots) {
            Name = "GameMode";
            // Value is the enum name, a space and then "bots" or nothing, e.g. "Pvp1X1 bots", or
            // "Pvp1X1 " with a trailing space.
            Value = string.Format("{0} {1}", gameMode, isPlayingWithBots ? "bots" : string.Empty);
        }
    }

    internal class ReportSquad : ReportParameterList
    {
        public ReportSquad(GameSessionData sessionData)
        {
            // Enumerable.Single throws unless exactly one PvpPlayers entry matches the session's
            // PlayerId.
            var localBattlePlayerData = sessionData.PvpPlayers.Single(x => x.PlayerId == sessionData.PlayerId);

            var unitIds = localBattlePlayerData.Units.Select(x => x.UnitId);
            FillChars(unitIds);
        }

        public ReportSquad(string[] units)
        {
            FillChars(units);
        }

        /// <summary>
        /// Names are 1-based in input order, e.g. units {"a","b"} give "Char 1"=a and "Char 2"=b.
        /// </summary>
        private void FillChars(IEnumerable<string> units)
        {
            ParameterList = new List<ReportSingleParameter>();
            int currentIndex = 1;
            foreach (string unitId in units) {
                ParameterList.Add(new ReportCustomParameter("Char " + currentIndex, unitId));
                currentIndex++;
            }
        }
    }
}
