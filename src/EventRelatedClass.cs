/*
 * Applies one turn of environmental exposure to a zone held in a HelperEconomyData record. It
 * covers atmospheric, biological, cold and radiation hazards, plus an optional combat percentage,
 * and hits population, workers, the colonists/recruits stored at the zone's location, and free
 * folk. Headcounts are first placed on hexes from asset point keys, free-folk hexes and the
 * location remainder. A first pass totals radiation exposure, and a second pass spends zone
 * treatment points and hex protection points, bands the remaining radiation, rolls random losses
 * and logs them. The losses are written back into hed and the location items, and a
 * recruit/colonist food charge follows.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace WindowsApplication1
{
    public partial class EventRelatedClass
    {
        /// <summary>
        /// Changes hed in place: pop, worker, freeFolk, both happiness values and the three
        /// tempExposure loss fields. With the defaults every hex of the zone is processed.
        /// Otherwise overruleX/overruleY restrict all work to that one hex, an overruleRAD of 0 or
        /// more replaces every hex's radiation value, and an overrulePercKill above 0 removes that
        /// percentage of each group as combat losses. The effects also write the shared zone key
        /// "radTreatmentPoints", hex library variables and location items.
        /// </summary>
        public void ZoneEconomy_ExposureEffects(ref HelperEconomyData hed, string datalib, int overruleX = -1, int overruleY = -1, int overruleRAD = -1, int overrulePercKill = 0)
        {
            // Two string-list slots are resolved from datalib. The first is read right after each
            // asset presentation call for "workerPoints"/"popPoints" rows. The second is queried
            // once, by hed.regid, to decide strongRadProtection.
            int slotPointKeys = game.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(datalib, 166, 0, 0));
            int slotRegimeKeys = game.HandyFunctionsObj.GetStringListByID(CheckStringlistID(datalib, 187, 0, 0));
            bool strongRadProtection = false;
            // When the regime lookup yields 100 or more on a turn at or above 0, radiation
            // shielding from assets is raised later: 600 instead of 500 or 400, and 400 instead of
            // 200. Atmospheric, bio and temperature shielding are unchanged by this flag.
            if (game.Data.Turn > -1 && (int)Math.Round(Conversion.Val(game.Data.StringListObj[slotRegimeKeys].GetData2(0, 301, 1, hed.regid, 2))) >= 100)
            {
                strongRadProtection = true;
            }

            // The loss fields are cleared first, so a caller reads 0 when the exposure block below
            // is skipped or nothing is lost. Only a positive loss overwrites them later.
            hed.tempExposurePopLoss = 0;
            hed.tempExposureFreeFolkLoss = 0;
            hed.tempExposureWorkerLoss = 0;
            // The non-short-circuit | evaluates both operands. The exposure block runs when the
            // zone has a location or when the Designer value reaches 186. The food section at the
            // end runs either way.
            if (hed.locNr > -1 | (int)Math.Round(Conversion.Val(game.Data.Designer)) >= 186)
            {
                // Each list holds one entry per hex, keyed x*1000+y, with the hex coordinates in
                // Data1/Data2. The pass loop reads workerList.Weight at popList's index, so every
                // hex added to one of these two lists is also added to the other, with weight 0
                // where it has no people of that kind.
                SimpleList popList = new SimpleList();
                SimpleList workerList = new SimpleList();
                SimpleList freeFolkList = new SimpleList();
                // These are totals of asset-housed population and workers. They are subtracted
                // from hed.pop and hed.worker so that only the remainder is placed on the location
                // hex.
                int assetPop = 0;
                int assetWorkers = 0;
                // Only rows whose column 0 matches the zone, whose state (column 8) is below 1 and
                // whose protection level (column 5) is -1 or higher contribute headcounts. Level
                // -2 assets still give shielding in the pass loop below, but add no people here.
                for (int assetNr = 0, assetCount = game.Data.StringListObj[hed.slotAssets].Length; assetNr <= assetCount; assetNr++)
                {
                    int assetZone = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 0]));
                    int assetX = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 3]));
                    int assetY = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 4]));
                    if (assetZone == hed.zoneId)
                    {
                        int assetState = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 8]));
                        if (assetState < 1)
                        {
                            int protLevel = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 5]));
                            if (protLevel >= -1)
                            {
                                SimpleList presentationA = null;
                                SimpleList presentationB = null;
                                // The point-key list is read directly after this call for the
                                // current asset. Its "workerPoints" and "popPoints" rows are
                                // therefore taken as this asset's headcounts.
                                game.EventRelatedObj.ExecMakeAssetPresentation("SE_Data", assetNr, 0, hed.zoneId, "", false, false, false, false, false, false, false, ref presentationA, ref presentationB, false, false, false);
                                // Key matching is an exact, case-sensitive compare on column 1,
                                // and the amount comes from column 3. Several matching rows for
                                // the same asset each add their points, both to the running total
                                // and to the hex entry.
                                for (int keyNr = 0, keyCount = game.Data.StringListObj[slotPointKeys].Length; keyNr <= keyCount; keyNr++)
                                {
                                    if (Operators.CompareString(game.Data.StringListObj[slotPointKeys].Data[keyNr, 1], "workerPoints", false) == 0)
                                    {
                                        int points = (int)Math.Round(Conversion.Val(game.Data.StringListObj[slotPointKeys].Data[keyNr, 3]));
                                        assetWorkers += points;
                                        // Key example: an asset at (12,34) uses 12034. Each
                                        // AddWeight call passes the points with the hex
                                        // coordinates, and the companion lists get the same key
                                        // with weight 0.
                                        workerList.AddWeight(assetX * 1000 + assetY, points, assetX, assetY, 0, 0, 0, true, false, false);
                                        popList.AddWeight(assetX * 1000 + assetY, 0, assetX, assetY, 0, 0, 0, true, false, false);
                                        freeFolkList.AddWeight(assetX * 1000 + assetY, 0, assetX, assetY, 0, 0, 0, true, false, false);
                                    }
                                    if (Operators.CompareString(game.Data.StringListObj[slotPointKeys].Data[keyNr, 1], "popPoints", false) == 0)
                                    {
                                        int points = (int)Math.Round(Conversion.Val(game.Data.StringListObj[slotPointKeys].Data[keyNr, 3]));
                                        assetPop += points;
                                        popList.AddWeight(assetX * 1000 + assetY, points, assetX, assetY, 0, 0, 0, true, false, false);
                                        workerList.AddWeight(assetX * 1000 + assetY, 0, assetX, assetY, 0, 0, 0, true, false, false);
                                        freeFolkList.AddWeight(assetX * 1000 + assetY, 0, assetX, assetY, 0, 0, 0, true, false, false);
                                    }
                                }
                            }
                        }
                    }
                }

                // Free-folk hexes of this zone get zero-weight population and worker entries, so
                // the pass loop also visits them. Radiation and combat can then reduce their free
                // folk even where nobody else lives.
                for (int hexX = 0, mapWidth = game.Data.MapObj[0].MapWidth; hexX <= mapWidth; hexX++)
                {
                    for (int hexY = 0, mapHeight = game.Data.MapObj[0].MapHeight; hexY <= mapHeight; hexY++)
                    {
                        if (hed.zones.Value[hexX, hexY] == hed.zoneId && hed.hexFreeFolk.Value[hexX, hexY] > 0)
                        {
                            int freeFolk = hed.hexFreeFolk.Value[hexX, hexY];
                            popList.AddWeight(hexX * 1000 + hexY, 0, hexX, hexY, 0, 0, 0, true, false, false);
                            workerList.AddWeight(hexX * 1000 + hexY, 0, hexX, hexY, 0, 0, 0, true, false, false);
                            freeFolkList.AddWeight(hexX * 1000 + hexY, freeFolk, hexX, hexY, 0, 0, 0, true, false, false);
                        }
                    }
                }
                // The rest of the zone population lives at the location hex. Example: hed.pop 50
                // with assets holding 30 gives 20 at the location; a zero or negative remainder
                // adds nothing.
                int remainingPop = hed.pop - assetPop;
                if (hed.locNr > -1)
                {
                    // && binds looser than |, so this reads remainingPop > 0 && (no overrule hex,
                    // or the overrule hex is the location hex). With an overrule elsewhere, the
                    // location hex is not added.
                    if (remainingPop > 0 && overruleX == -1 | (game.Data.LocObj[hed.locNr].X == overruleX & game.Data.LocObj[hed.locNr].Y == overruleY))
                    {
                        popList.AddWeight(game.Data.LocObj[hed.locNr].X * 1000 + game.Data.LocObj[hed.locNr].Y, remainingPop, game.Data.LocObj[hed.locNr].X, game.Data.LocObj[hed.locNr].Y, 0, 0, 0, true, false, false);
                        workerList.AddWeight(game.Data.LocObj[hed.locNr].X * 1000 + game.Data.LocObj[hed.locNr].Y, 0, game.Data.LocObj[hed.locNr].X, game.Data.LocObj[hed.locNr].Y, 0, 0, 0, true, false, false);
                    }
                    // Workers follow the same rule as population: the zone total minus
                    // asset-housed workers, placed on the location hex only when positive and
                    // allowed by the overrule hex.
                    int remainingWorkers = hed.worker - assetWorkers;
                    if (remainingWorkers > 0 && overruleX == -1 | (game.Data.LocObj[hed.locNr].X == overruleX & game.Data.LocObj[hed.locNr].Y == overruleY))
                    {
                        workerList.AddWeight(game.Data.LocObj[hed.locNr].X * 1000 + game.Data.LocObj[hed.locNr].Y, remainingWorkers, game.Data.LocObj[hed.locNr].X, game.Data.LocObj[hed.locNr].Y, 0, 0, 0, true, false, false);
                        popList.AddWeight(game.Data.LocObj[hed.locNr].X * 1000 + game.Data.LocObj[hed.locNr].Y, 0, game.Data.LocObj[hed.locNr].X, game.Data.LocObj[hed.locNr].Y, 0, 0, 0, true, false, false);
                    }
                }
                // These totals are filled only in pass 2. They are turned into zone-wide changes
                // after both passes: lost heads are summed, and happiness loss is weighted by the
                // surviving headcount of each hex.
                int popLoss = 0;
                int popHapLossWeighted = 0;
                int popHapAffected = 0;
                int workerLoss = 0;
                int workerHapLossWeighted = 0;
                int workerHapAffected = 0;
                int freeFolkLoss = 0;
                int colonistLoss = 0;
                // These are the sums of protected radiation level times headcount over all
                // processed hexes, taken in pass 1. Pass 2 uses them to split treatment capacity
                // between workers/colonists and population, and lowers them as points are spent.
                int workerRadExposure = 0;
                int popRadExposure = 0;
                // Pass 1 only fills the two exposure totals. Pass 2 does the treatment, banding,
                // losses and tallies. Doing both in one sweep would split capacity before all
                // hexes had added their exposure.
                int pass = 1;
                do
                {
                    for (int entryNr = 0, entryCount = popList.Counter; entryNr <= entryCount; entryNr++)
                    {
                        // Weight is the population placed on this hex, and Data1/Data2 are its
                        // coordinates. Hexes added only for workers or free folk carry 0 here.
                        int pop = popList.Weight[entryNr];
                        int hexX = popList.Data1[entryNr];
                        int hexY = popList.Data2[entryNr];
                        // With an overrule hex set, every other entry is skipped in both passes.
                        // The exposure totals then cover that single hex only.
                        if (overruleX == -1 | (overruleX == hexX & overruleY == hexY))
                        {
                            // Every hex starts from the same zone-wide happiness values. The Org
                            // copies are compared after the effects, so each hex's drop is
                            // measured on its own and not carried from one hex to the next.
                            int popHap = hed.popHapiness;
                            int popOrg = pop;
                            int popHapOrg = hed.popHapiness;
                            int workers = workerList.Weight[entryNr];
                            int workerHap = hed.workerHapiness;
                            int workersOrg = workers;
                            int workerHapOrg = hed.workerHapiness;
                            int colonists = 0;
                            // Colonists exist only on the location hex: the sum of the location's
                            // item 12 and item 9 weights. The && binds looser than &, so both
                            // coordinates must match.
                            if (hed.locNr > -1 && game.Data.LocObj[hed.locNr].X == hexX & game.Data.LocObj[hed.locNr].Y == hexY)
                            {
                                colonists = colonists + game.Data.LocObj[hed.locNr].items.list.FindWeight(12, -1, -1, -1, -1, -1);
                                colonists = colonists + game.Data.LocObj[hed.locNr].items.list.FindWeight(9, -1, -1, -1, -1, -1);
                            }
                            int colonistsOrg = colonists;
                            // Each category keeps the best value offered by any qualifying asset
                            // on this hex. Shields from several assets are not added together.
                            int radProtection = 0;
                            int atmosProtection = 0;
                            int tempProtection = 0;
                            int bioProtection = 0;
                            for (int assetNr = 0, assetCount = game.Data.StringListObj[hed.slotAssets].Length; assetNr <= assetCount; assetNr++)
                            {
                                int assetZone = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 0]));
                                int assetX = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 3]));
                                int assetY = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 4]));
                                // Effectiveness restarts at 100 for every asset row, so one
                                // asset's wear never lowers another asset's shielding.
                                int effectiveness = 100;
                                if (assetZone == hed.zoneId & assetX == hexX & assetY == hexY)
                                {
                                    int assetState = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 8]));
                                    if (assetState < 1)
                                    {
                                        int protLevel = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 5]));
                                        int condition = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 11]));
                                        if (condition < 0)
                                        {
                                            condition = 0;
                                        }

                                        // Condition (column 11, clamped at 0) scales the second
                                        // half of effectiveness. Example: condition 60 gives
                                        // round(50 + 30) = 80. At condition 0 an undamaged asset
                                        // still keeps 50.
                                        effectiveness = (int)Math.Round(effectiveness * 0.5 + effectiveness * 0.5 * condition / 100.0);
                                        int damage = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotAssets].Data[assetNr, 6]));
                                        // Damage (column 6) is capped at 1000 and removes that
                                        // fraction in thousandths. Example: 80 with damage 200
                                        // loses round(16) to give 64, and damage of 1000 or more
                                        // gives 0.
                                        effectiveness = effectiveness - (int)Math.Round(effectiveness * Math.Min(1000, damage) / 1000.0);
                                        int atmosProt = 0;
                                        int bioProt = 0;
                                        int tempProt = 0;
                                        int radProt = 0;
                                        // Per-level base shields are as follows. Level 0 or above
                                        // gives atmos 3, bio 3, temperature 273 and radiation 500
                                        // (600 if strong). Level -1 gives 2, 2, 50 and 400 (600).
                                        // Level -2 gives 1, 1, 20 and 200 (400). Anything lower
                                        // gives nothing. Each base is scaled by effectiveness
                                        // percent.
                                        if (protLevel >= 0)
                                        {
                                            // Math.Round rounds halves to even. At effectiveness
                                            // 50, level 0 atmos gives round(1.5) = 2, while level
                                            // -2 atmos gives round(0.5) = 0. At 64 the temperature
                                            // shield is round(174.72) = 175 and the radiation
                                            // shield is 320.
                                            atmosProt = (int)Math.Round(3 * effectiveness / 100.0);
                                            bioProt = (int)Math.Round(3 * effectiveness / 100.0);
                                            tempProt = (int)Math.Round(273 * effectiveness / 100.0);
                                            if (strongRadProtection)
                                            {
                                                radProt = (int)Math.Round(600 * effectiveness / 100.0);
                                            }
                                            else
                                            {
                                                radProt = (int)Math.Round(500 * effectiveness / 100.0);
                                            }
                                        }
                                        else if (protLevel == -1)
                                        {
                                            atmosProt = (int)Math.Round(2 * effectiveness / 100.0);
                                            bioProt = (int)Math.Round(2 * effectiveness / 100.0);
                                            tempProt = (int)Math.Round(50 * effectiveness / 100.0);
                                            if (strongRadProtection)
                                            {
                                                radProt = (int)Math.Round(600 * effectiveness / 100.0);
                                            }
                                            else
                                            {
                                                radProt = (int)Math.Round(400 * effectiveness / 100.0);
                                            }
                                        }
                                        else if (protLevel == -2)
                                        {
                                            atmosProt = (int)Math.Round(1 * effectiveness / 100.0);
                                            bioProt = (int)Math.Round(1 * effectiveness / 100.0);
                                            tempProt = (int)Math.Round(20 * effectiveness / 100.0);
                                            if (strongRadProtection)
                                            {
                                                radProt = (int)Math.Round(400 * effectiveness / 100.0);
                                            }
                                            else
                                            {
                                                radProt = (int)Math.Round(200 * effectiveness / 100.0);
                                            }
                                        }

                                        // Only a larger value replaces the current one, so the
                                        // result is the per-category maximum over this hex's
                                        // assets, and 0 when none qualify.
                                        if (atmosProt > atmosProtection)
                                        {
                                            atmosProtection = atmosProt;
                                        }
                                        if (bioProt > bioProtection)
                                        {
                                            bioProtection = bioProt;
                                        }
                                        if (tempProt > tempProtection)
                                        {
                                            tempProtection = tempProt;
                                        }
                                        if (radProt > radProtection)
                                        {
                                            radProtection = radProt;
                                        }
                                    }
                                }
                            }
                            // Atmospheric and bio hazard are zone-wide values, while radiation and
                            // temperature are per hex. Shields lower the three hazards and raise
                            // temperature, so a warm shield can lift a cold hex out of the cold
                            // bands.
                            int atmosHazLevel = hed.atmosHazard;
                            int bioHazLevel = hed.bioHazard;
                            int radHazLevel = hed.rad.Value[hexX, hexY];
                            if (overruleRAD > -1)
                            {
                                radHazLevel = overruleRAD;
                            }
                            // radHazLevel (population) and radHazLevelOrg (workers and colonists)
                            // both start as raw minus shield but are lowered separately by
                            // treatment. radHazLevelReal keeps the unshielded raw value for free
                            // folk.
                            int radHazLevelReal = radHazLevel;
                            int radHazLevelOrg = radHazLevel;
                            int temperature = hed.temperatures.Value[hexX, hexY];
                            atmosHazLevel = atmosHazLevel - atmosProtection;
                            bioHazLevel = bioHazLevel - bioProtection;
                            radHazLevel = radHazLevel - radProtection;
                            radHazLevelOrg = radHazLevelOrg - radProtection;
                            temperature = temperature + tempProtection;
                            // Example: protected level 300 with 10 workers, 5 colonists and 20 pop
                            // adds 4500 to workerRadExposure and 6000 to popRadExposure. Hexes at
                            // or below 0 add nothing.
                            if (pass == 1 && radHazLevel > 0)
                            {
                                workerRadExposure = workerRadExposure + radHazLevel * workers;
                                workerRadExposure = workerRadExposure + radHazLevel * colonists;
                                popRadExposure = popRadExposure + radHazLevel * pop;
                            }
                            // Negative levels from strong shielding are floored at 0, so later
                            // subtraction and banding start from a non-negative value.
                            if (radHazLevel < 0)
                            {
                                radHazLevel = 0;
                            }
                            if (radHazLevelReal < 0)
                            {
                                radHazLevelReal = 0;
                            }
                            if (radHazLevelOrg < 0)
                            {
                                radHazLevelOrg = 0;
                            }
                            string libVarName;
                            // Treatment and protection run only in pass 2, when the exposure
                            // totals already cover all processed hexes.
                            if (pass == 2)
                            {
                                float treatmentRatio = 1f;
                                int levelCut;
                                int pointsUsed;
                                // The zone's treatment points are reread for every hex and written
                                // back at the end of this block. Points spent on one hex are gone
                                // for hexes later in popList order.
                                int treatmentPoints = (int)Math.Round(Conversion.Val(game.Data.StringListObj[hed.slotZoneKeys].GetData2(0, hed.zoneId, 1, "radTreatmentPoints", 2)));
                                // Treatment runs only when points remain, a level is still
                                // positive and overruleRAD is below 1. The default -1 and an
                                // override of 0 both allow it.
                                if (treatmentPoints > 0 & (radHazLevel > 0 | radHazLevelOrg > 0) & overruleRAD < 1)
                                {
                                    // Each treatment point covers 400 level-units, and
                                    // workers/colonists are served first. Example: 10 points give
                                    // 4000; with worker exposure 3000 and pop exposure 2000, the
                                    // ratio is 1000/2000 = 0.5. If capacity does not exceed worker
                                    // exposure, the ratio is 0 and population gets no treatment.
                                    int treatmentCapacity = treatmentPoints * 400;
                                    if (treatmentCapacity > workerRadExposure)
                                    {
                                        treatmentRatio = (float)((double)(treatmentCapacity - workerRadExposure) / popRadExposure);
                                    }
                                    else
                                    {
                                        treatmentRatio = 0f;
                                    }
                                    // For workers and colonists on this hex, the points used are
                                    // capped by their headcount. Their exposure total and the zone
                                    // points both drop by what is spent.
                                    if (radHazLevelOrg > 0)
                                    {
                                        int used = Math.Min(workers + colonists, treatmentPoints);
                                        if (used >= workers + colonists)
                                        {
                                            // Full cover example: 6 workers+colonists, 10 points,
                                            // level 200. Points used = round(6*200/400) = 3,
                                            // exposure drops by 3*6 = 18, 7 points remain, and the
                                            // level falls by 400 to -200, which bands to 0.
                                            levelCut = 400;
                                            pointsUsed = (int)Math.Round(used * Math.Min(400, radHazLevelOrg) / 400.0);
                                            workerRadExposure = workerRadExposure - (Math.Min(pointsUsed, radHazLevelOrg) * (workers + colonists));
                                            treatmentPoints = treatmentPoints - pointsUsed;
                                            radHazLevelOrg = radHazLevelOrg - levelCut;
                                        }
                                        else if (workers + colonists > 0)
                                        {
                                            // Partial cover example: 20 heads, 10 points, level
                                            // 300. The cut is round(4000/20) = 200 and the points
                                            // used are round(10*300/400) = round(7.5) = 8.
                                            // Exposure drops by 160, 2 points remain, and the
                                            // level drops to 100.
                                            levelCut = (int)Math.Round((double)(400 * used) / (workers + colonists));
                                            pointsUsed = (int)Math.Round(used * Math.Min(400, radHazLevelOrg) / 400.0);
                                            workerRadExposure = workerRadExposure - (Math.Min(pointsUsed, radHazLevelOrg) * (workers + colonists));
                                            treatmentPoints = treatmentPoints - pointsUsed;
                                            radHazLevelOrg = radHazLevelOrg - levelCut;
                                        }
                                    }
                                    if (radHazLevel > 0 & treatmentRatio > 0f)
                                    {
                                        int used = Math.Min(pop, treatmentPoints);
                                        if (used >= pop)
                                        {
                                            // Full cover example: ratio 0.5, pop 4, 7 points left,
                                            // level 300. The cut is floor(200) = 200 and the
                                            // points used are round(4*200/400) = 2. Exposure drops
                                            // by 8, 5 points remain, and the level drops to 100
                                            // (band 1). A ratio above 1 cuts more than 400.
                                            levelCut = (int)Math.Round(Math.Floor(400f * treatmentRatio));
                                            pointsUsed = (int)Math.Round(used * Math.Min(levelCut, radHazLevel) / 400.0);
                                            popRadExposure = popRadExposure - (Math.Min(pointsUsed, radHazLevel) * pop);
                                            treatmentPoints = treatmentPoints - pointsUsed;
                                            radHazLevel = radHazLevel - levelCut;
                                        }
                                        else if (pop > 0)
                                        {
                                            // Partial cover example: ratio 0.5, pop 20, 5 points.
                                            // The cut is round(200*5/20) = 50 and the points used
                                            // are round(5*50/400) = round(0.625) = 1, which takes
                                            // level 300 down to 250 (band 3).
                                            levelCut = (int)Math.Round((double)((int)Math.Round(Math.Floor(400f * treatmentRatio)) * used) / pop);
                                            pointsUsed = (int)Math.Round(used * Math.Min(levelCut, radHazLevel) / 400.0);
                                            popRadExposure = popRadExposure - (Math.Min(pointsUsed, radHazLevel) * pop);
                                            treatmentPoints = treatmentPoints - pointsUsed;
                                            radHazLevel = radHazLevel - levelCut;
                                        }
                                    }
                                    game.Data.StringListObj[hed.slotZoneKeys].SetData2(0, hed.zoneId, 1, "radTreatmentPoints", 2, treatmentPoints, false);
                                }
                                // A second, per-hex pool is read from the hex library variable
                                // "radProtectPoints". It uses the same scheme as treatment but
                                // covers 800 level-units per point. It runs after treatment, on
                                // the levels treatment left behind, and overruleRAD does not block
                                // it.
                                libVarName = "radProtectPoints";
                                int protectVarNr = DrawMod.TGame.Data.FindLibVar(ref libVarName, datalib);
                                int protectPoints = game.Data.MapObj[0].HexObj[hexX, hexY].GetHexLibVarValue(protectVarNr);
                                if (protectPoints > 0 & (radHazLevel > 0 | radHazLevelOrg > 0))
                                {
                                    int protectCapacity = protectPoints * 800;
                                    // Treatment can subtract more exposure than a total held, so
                                    // both totals are floored at 0 before the protection ratio is
                                    // computed from them.
                                    if (workerRadExposure < 0)
                                    {
                                        workerRadExposure = 0;
                                    }
                                    if (popRadExposure < 0)
                                    {
                                        popRadExposure = 0;
                                    }
                                    if (protectCapacity > workerRadExposure)
                                    {
                                        treatmentRatio = (float)((double)(protectCapacity - workerRadExposure) / popRadExposure);
                                    }
                                    else
                                    {
                                        treatmentRatio = 0f;
                                    }
                                    if (radHazLevelOrg > 0)
                                    {
                                        int used = Math.Min(workers + colonists, protectPoints);
                                        if (used >= workers + colonists)
                                        {
                                            // Full cover for workers and colonists cuts 800 from
                                            // their level. Points used = round(used*min(800,
                                            // level)/800); for example, 6 heads at level 400 use
                                            // 3.
                                            levelCut = 800;
                                            pointsUsed = (int)Math.Round(used * Math.Min(800, radHazLevelOrg) / 800.0);
                                            workerRadExposure = workerRadExposure - (Math.Min(pointsUsed, radHazLevelOrg) * (workers + colonists));
                                            protectPoints = protectPoints - pointsUsed;
                                            radHazLevelOrg = radHazLevelOrg - levelCut;
                                        }
                                        else if (workers + colonists > 0)
                                        {
                                            levelCut = (int)Math.Round((double)(800 * used) / (workers + colonists));
                                            pointsUsed = (int)Math.Round(used * Math.Min(800, radHazLevelOrg) / 800.0);
                                            workerRadExposure = workerRadExposure - (Math.Min(pointsUsed, radHazLevelOrg) * (workers + colonists));
                                            protectPoints = protectPoints - pointsUsed;
                                            radHazLevelOrg = radHazLevelOrg - levelCut;
                                        }
                                    }
                                    if (radHazLevel > 0 & treatmentRatio > 0f)
                                    {
                                        int used = Math.Min(pop, protectPoints);
                                        if (used >= pop)
                                        {
                                            levelCut = (int)Math.Round(Math.Floor(800f * treatmentRatio));
                                            pointsUsed = (int)Math.Round(used * Math.Min(levelCut, radHazLevel) / 800.0);
                                            popRadExposure = popRadExposure - (Math.Min(pointsUsed, radHazLevel) * pop);
                                            protectPoints = protectPoints - pointsUsed;
                                            radHazLevel = radHazLevel - levelCut;
                                        }
                                        else if (pop > 0)
                                        {
                                            levelCut = (int)Math.Round((double)((int)Math.Round(Math.Floor(800f * treatmentRatio)) * used) / pop);
                                            pointsUsed = (int)Math.Round(used * Math.Min(levelCut, radHazLevel) / 800.0);
                                            popRadExposure = popRadExposure - (Math.Min(pointsUsed, radHazLevel) * pop);
                                            protectPoints = protectPoints - pointsUsed;
                                            radHazLevel = radHazLevel - levelCut;
                                        }
                                    }
                                    // The reduced protection points are written back to this hex
                                    // only. Other hexes keep their own pools.
                                    game.Data.MapObj[0].HexObj[hexX, hexY].SetHexLibVarValue(protectVarNr, protectPoints);
                                }
                            }
                            // The protected level is mapped to bands 0–9, with thresholds doubling
                            // from 50. More than 50 gives 1, more than 100 gives 2, and so on up
                            // to more than 12800 for 9. Example: 300 gives 3, and exactly 50 gives
                            // 0.
                            if (radHazLevel > 12800)
                            {
                                radHazLevel = 9;
                            }
                            else if (radHazLevel > 6400)
                            {
                                radHazLevel = 8;
                            }
                            else if (radHazLevel > 3200)
                            {
                                radHazLevel = 7;
                            }
                            else if (radHazLevel > 1600)
                            {
                                radHazLevel = 6;
                            }
                            else if (radHazLevel > 800)
                            {
                                radHazLevel = 5;
                            }
                            else if (radHazLevel > 400)
                            {
                                radHazLevel = 4;
                            }
                            else if (radHazLevel > 200)
                            {
                                radHazLevel = 3;
                            }
                            else if (radHazLevel > 100)
                            {
                                radHazLevel = 2;
                            }
                            else if (radHazLevel > 50)
                            {
                                radHazLevel = 1;
                            }
                            else
                            {
                                radHazLevel = 0;
                            }
                            // The worker/colonist level uses the same doubling thresholds. Its
                            // band can differ from the population band because treatment cut the
                            // two levels by different amounts.
                            if (radHazLevelOrg > 12800)
                            {
                                radHazLevelOrg = 9;
                            }
                            else if (radHazLevelOrg > 6400)
                            {
                                radHazLevelOrg = 8;
                            }
                            else if (radHazLevelOrg > 3200)
                            {
                                radHazLevelOrg = 7;
                            }
                            else if (radHazLevelOrg > 1600)
                            {
                                radHazLevelOrg = 6;
                            }
                            else if (radHazLevelOrg > 800)
                            {
                                radHazLevelOrg = 5;
                            }
                            else if (radHazLevelOrg > 400)
                            {
                                radHazLevelOrg = 4;
                            }
                            else if (radHazLevelOrg > 200)
                            {
                                radHazLevelOrg = 3;
                            }
                            else if (radHazLevelOrg > 100)
                            {
                                radHazLevelOrg = 2;
                            }
                            else if (radHazLevelOrg > 50)
                            {
                                radHazLevelOrg = 1;
                            }
                            else
                            {
                                radHazLevelOrg = 0;
                            }
                            // The unshielded value is lowered by 500 before banding, so free folk
                            // need raw radiation above 550 to reach band 1. Example: raw 1000
                            // becomes 500, which is band 4.
                            radHazLevelReal = radHazLevelReal - 500;
                            if (radHazLevelReal > 12800)
                            {
                                radHazLevelReal = 9;
                            }
                            else if (radHazLevelReal > 6400)
                            {
                                radHazLevelReal = 8;
                            }
                            else if (radHazLevelReal > 3200)
                            {
                                radHazLevelReal = 7;
                            }
                            else if (radHazLevelReal > 1600)
                            {
                                radHazLevelReal = 6;
                            }
                            else if (radHazLevelReal > 800)
                            {
                                radHazLevelReal = 5;
                            }
                            else if (radHazLevelReal > 400)
                            {
                                radHazLevelReal = 4;
                            }
                            else if (radHazLevelReal > 200)
                            {
                                radHazLevelReal = 3;
                            }
                            else if (radHazLevelReal > 100)
                            {
                                radHazLevelReal = 2;
                            }
                            else if (radHazLevelReal > 50)
                            {
                                radHazLevelReal = 1;
                            }
                            else
                            {
                                radHazLevelReal = 0;
                            }
                            int hazardLevel;
                            int change;
                            int before;
                            // Effects are applied in a fixed order: population (atmos, bio, cold,
                            // radiation, combat), then workers, then colonists, then free folk.
                            // Each effect works on the count left by the previous one, so the
                            // order changes the random totals.
                            if (pass == 2)
                            {
                                // Atmospheric hazard costs 2 happiness per level, floored at 0.
                                // Headcount is rolled only at levels 2, 3 and 4; level 1 or 5 and
                                // above only lowers happiness.
                                if (atmosHazLevel > 0)
                                {
                                    hazardLevel = atmosHazLevel;
                                    change = popHap;
                                    before = pop;
                                    popHap = popHap - atmosHazLevel * 2;
                                    if (popHap < 0)
                                    {
                                        popHap = 0;
                                    }

                                    // A random whole percent is drawn between the two bounds,
                                    // turned into a fraction and passed to
                                    // Helper_DiminishValueByModifier, whose result replaces the
                                    // count.
                                    if (atmosHazLevel == 2)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (atmosHazLevel == 3)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (atmosHazLevel == 4)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    // change becomes the happiness drop for this effect. The log
                                    // prints headcount with "00" appended and is written only
                                    // while population remains on the hex.
                                    change = change - popHap;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											pop.ToString(),
											"00 Pop in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Atmospheric Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopHapinessChange, -1, 0);
                                    }
                                    // Headcount losses are logged times 100, matching the "00"
                                    // display above. They are not logged when the hex population
                                    // reached 0.
                                    change = before - pop;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Population in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Atmospheric Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // Biohazard repeats the atmospheric rules: 2 happiness per level,
                                // and random losses only at levels 2–4.
                                if (bioHazLevel > 0)
                                {
                                    hazardLevel = bioHazLevel;
                                    change = popHap;
                                    before = pop;
                                    popHap = popHap - bioHazLevel * 2;
                                    if (popHap < 0)
                                    {
                                        popHap = 0;
                                    }
                                    if (bioHazLevel == 2)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (bioHazLevel == 3)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (bioHazLevel == 4)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    change = change - popHap;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											pop.ToString(),
											"00 Pop in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Biohazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopHapinessChange, -1, 0);
                                    }
                                    change = before - pop;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Population in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Biohazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // Cold applies only once shielded temperature is below 0.
                                // hazardLevel keeps the temperature itself, so the log reads
                                // "below -37c" and not a level.
                                if (temperature < 0)
                                {
                                    hazardLevel = temperature;
                                    change = popHap;
                                    before = pop;
                                    // Example: -37 costs round(7.4) = 7 happiness. It falls in the
                                    // -30 to -39 band, so 5–15 percent of the population is rolled
                                    // away.
                                    popHap = popHap - (int)Math.Round(Math.Abs(temperature / 5.0));
                                    if (popHap < 0)
                                    {
                                        popHap = 0;
                                    }

                                    // The bands are ten degrees wide from -20 down. Between 0 and
                                    // -19 only happiness drops; each lower band rolls a larger
                                    // percentage.
                                    if (temperature <= -20 & temperature > -30)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (temperature <= -30 & temperature > -40)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (temperature <= -40 & temperature > -50)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(20, 30) / 100.0));
                                    }
                                    if (temperature <= -50 & temperature > -60)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(40, 60) / 100.0));
                                    }
                                    if (temperature <= -60 & temperature > -70)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(65, 85) / 100.0));
                                    }
                                    // At -70 or colder the whole group on the hex is lost, and the
                                    // happiness log is then skipped because pop is 0.
                                    if (temperature <= -70)
                                    {
                                        pop = 0;
                                    }
                                    change = change - popHap;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											pop.ToString(),
											"00 Pop in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to effective temperature below ",
											hazardLevel.ToString(),
											"c."
										}), LogType.PrivateEconomy, LogType.PopHapinessChange, -1, 0);
                                    }
                                    change = before - pop;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Population in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to effective temperature below ",
											hazardLevel.ToString(),
											"c."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // Radiation costs happiness equal to the population band (1–9).
                                // Headcount is rolled only from band 4 upward.
                                if (radHazLevel > 0)
                                {
                                    hazardLevel = radHazLevel;
                                    change = popHap;
                                    before = pop;
                                    popHap = popHap - radHazLevel;
                                    if (popHap < 0)
                                    {
                                        popHap = 0;
                                    }

                                    if (radHazLevel == 4)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (radHazLevel == 5)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (radHazLevel == 6)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(15, 25) / 100.0));
                                    }
                                    if (radHazLevel == 7)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(30, 40) / 100.0));
                                    }
                                    if (radHazLevel == 8)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(50, 60) / 100.0));
                                    }
                                    if (radHazLevel == 9)
                                    {
                                        pop = Helper_DiminishValueByModifier(pop, (float)(DrawMod.RandyNumber.Next(70, 90) / 100.0));
                                    }
                                    change = change - popHap;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											pop.ToString(),
											"00 Pop in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopHapinessChange, -1, 0);
                                    }
                                    change = before - pop;
                                    if (change > 0 & pop > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Population in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // The combat percentage is floored on the removed part. Example: 7
                                // pop at 30 percent loses floor(2.1) = 2, leaving 5. It runs after
                                // the hazards, on the survivors.
                                if (overrulePercKill > 0 & pop > 0)
                                {
                                    before = pop;
                                    pop = pop - (int)Math.Round(Math.Floor(pop * overrulePercKill / 100.0));
                                    change = before - pop;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Population in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to combat."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // Workers receive the same atmos, bio and cold rules as
                                // population, using their own happiness and headcount, and log
                                // under the public economy types.
                                if (atmosHazLevel > 0)
                                {
                                    hazardLevel = atmosHazLevel;
                                    change = workerHap;
                                    before = workers;
                                    workerHap = workerHap - atmosHazLevel * 2;
                                    if (workerHap < 0)
                                    {
                                        workerHap = 0;
                                    }

                                    if (atmosHazLevel == 2)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (atmosHazLevel == 3)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (atmosHazLevel == 4)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    change = change - workerHap;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											workers.ToString(),
											"00 worker in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Atmospheric Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerHapinessChange, -1, 0);
                                    }
                                    change = before - workers;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Workers in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Atmospheric Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                if (bioHazLevel > 0)
                                {
                                    hazardLevel = bioHazLevel;
                                    change = workerHap;
                                    before = workers;
                                    workerHap = workerHap - bioHazLevel * 2;
                                    if (workerHap < 0)
                                    {
                                        workerHap = 0;
                                    }

                                    if (bioHazLevel == 2)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (bioHazLevel == 3)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (bioHazLevel == 4)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    change = change - workerHap;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											workers.ToString(),
											"00 worker in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Biohazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerHapinessChange, -1, 0);
                                    }
                                    change = before - workers;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Workers in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Biohazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                if (temperature < 0)
                                {
                                    hazardLevel = temperature;
                                    change = workerHap;
                                    before = workers;
                                    workerHap = workerHap - (int)Math.Round(Math.Abs(temperature / 5.0));
                                    if (workerHap < 0)
                                    {
                                        workerHap = 0;
                                    }

                                    if (temperature <= -20 & temperature > -30)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (temperature <= -30 & temperature > -40)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (temperature <= -40 & temperature > -50)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(20, 30) / 100.0));
                                    }
                                    if (temperature <= -50 & temperature > -60)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(40, 60) / 100.0));
                                    }
                                    if (temperature <= -60 & temperature > -70)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(65, 85) / 100.0));
                                    }
                                    if (temperature <= -70)
                                    {
                                        workers = 0;
                                    }
                                    change = change - workerHap;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											workers.ToString(),
											"00 worker in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to effective temperature below ",
											hazardLevel.ToString(),
											"c."
										}), LogType.PublicEconomy, LogType.WorkerHapinessChange, -1, 0);
                                    }
                                    change = before - workers;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Workers in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to effective temperature below ",
											hazardLevel.ToString(),
											"c."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                // Worker radiation uses radHazLevelOrg, the level left after the
                                // worker share of treatment and protection. It can differ from the
                                // population band on the same hex.
                                if (radHazLevelOrg > 0)
                                {
                                    hazardLevel = radHazLevelOrg;
                                    change = workerHap;
                                    before = workers;
                                    workerHap = workerHap - radHazLevelOrg;
                                    if (workerHap < 0)
                                    {
                                        workerHap = 0;
                                    }

                                    if (radHazLevelOrg == 4)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (radHazLevelOrg == 5)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (radHazLevelOrg == 6)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(15, 25) / 100.0));
                                    }
                                    if (radHazLevelOrg == 7)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(30, 40) / 100.0));
                                    }
                                    if (radHazLevelOrg == 8)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(50, 60) / 100.0));
                                    }
                                    if (radHazLevelOrg == 9)
                                    {
                                        workers = Helper_DiminishValueByModifier(workers, (float)(DrawMod.RandyNumber.Next(70, 90) / 100.0));
                                    }
                                    change = change - workerHap;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Hapiness for ",
											workers.ToString(),
											"00 worker in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											change.ToString(),
											" points due to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerHapinessChange, -1, 0);
                                    }
                                    change = before - workers;
                                    if (change > 0 & workers > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Workers in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                // The worker combat loss uses the same floor rule as population
                                // and is logged with the population change type.
                                if (overrulePercKill > 0 & workers > 0)
                                {
                                    before = workers;
                                    workers = workers - (int)Math.Round(Math.Floor(workers * overrulePercKill / 100.0));
                                    change = before - workers;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Workers in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to combat."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                // Colonists (items 12 and 9 at the location) have no happiness
                                // value. Only their count is rolled down, using the same atmos,
                                // bio and cold bands as workers.
                                if (atmosHazLevel > 0)
                                {
                                    hazardLevel = atmosHazLevel;
                                    before = colonists;
                                    if (atmosHazLevel == 2)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (atmosHazLevel == 3)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (atmosHazLevel == 4)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    change = before - colonists;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Colonists/Recruits in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Atmospheric Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                if (bioHazLevel > 0)
                                {
                                    hazardLevel = bioHazLevel;
                                    before = colonists;
                                    if (bioHazLevel == 2)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(0, 5) / 100.0));
                                    }
                                    if (bioHazLevel == 3)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(5, 25) / 100.0));
                                    }
                                    if (bioHazLevel == 4)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(25, 50) / 100.0));
                                    }
                                    change = before - colonists;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Colonists/Recruits in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Biohazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                if (temperature < 0)
                                {
                                    hazardLevel = temperature;
                                    before = colonists;
                                    if (temperature <= -20 & temperature > -30)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (temperature <= -30 & temperature > -40)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (temperature <= -40 & temperature > -50)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(20, 30) / 100.0));
                                    }
                                    if (temperature <= -50 & temperature > -60)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(40, 60) / 100.0));
                                    }
                                    if (temperature <= -60 & temperature > -70)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(65, 85) / 100.0));
                                    }
                                    if (temperature <= -70)
                                    {
                                        colonists = 0;
                                    }
                                    change = before - colonists;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Colonists/Recruits in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to effective temperature below ",
											hazardLevel.ToString(),
											"c."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                // Colonists share the worker radiation band, so the treatment and
                                // protection spent on workers+colonists lowers both groups.
                                if (radHazLevelOrg > 0)
                                {
                                    hazardLevel = radHazLevelOrg;
                                    before = colonists;
                                    if (radHazLevelOrg == 4)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (radHazLevelOrg == 5)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (radHazLevelOrg == 6)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(15, 25) / 100.0));
                                    }
                                    if (radHazLevelOrg == 7)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(30, 40) / 100.0));
                                    }
                                    if (radHazLevelOrg == 8)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(50, 60) / 100.0));
                                    }
                                    if (radHazLevelOrg == 9)
                                    {
                                        colonists = Helper_DiminishValueByModifier(colonists, (float)(DrawMod.RandyNumber.Next(70, 90) / 100.0));
                                    }
                                    change = before - colonists;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Colonists/Recruits in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PublicEconomy, LogType.WorkerChange, -1, 0);
                                    }
                                }
                                if (overrulePercKill > 0 & colonists > 0)
                                {
                                    before = colonists;
                                    colonists = colonists - (int)Math.Round(Math.Floor(colonists * overrulePercKill / 100.0));
                                    change = before - colonists;
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Colonists/Recruits in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to combat."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                }
                                if (radHazLevel > 0)
                                {
                                    hazardLevel = radHazLevelReal;
                                    before = hed.hexFreeFolk.Value[hexX, hexY];
                                    if (radHazLevelReal == 4)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(0, 10) / 100.0));
                                    }
                                    if (radHazLevelReal == 5)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(5, 15) / 100.0));
                                    }
                                    if (radHazLevelReal == 6)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(15, 25) / 100.0));
                                    }
                                    if (radHazLevelReal == 7)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(30, 40) / 100.0));
                                    }
                                    if (radHazLevelReal == 8)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(50, 60) / 100.0));
                                    }
                                    if (radHazLevelReal == 9)
                                    {
                                        hed.hexFreeFolk.Value[hexX, hexY] = Helper_DiminishValueByModifier(hed.hexFreeFolk.Value[hexX, hexY], (float)(DrawMod.RandyNumber.Next(70, 90) / 100.0));
                                    }
                                    change = before - hed.hexFreeFolk.Value[hexX, hexY];
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Free Folk in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to to exposure to Radiation Hazard Level ",
											hazardLevel.ToString(),
											"."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                    // Each free-folk loss also lowers the hex library variable
                                    // "freefolk" by the same amount, floored at 0, and adds to the
                                    // zone tally.
                                    if (change > 0)
                                    {
                                        freeFolkLoss += change;
                                        libVarName = "freefolk";
                                        int freeFolkVarNr = DrawMod.TGame.Data.FindLibVar(ref libVarName, datalib);
                                        int freeFolkValue = DrawMod.TGame.Data.MapObj[0].HexObj[hexX, hexY].GetHexLibVarValue(freeFolkVarNr);
                                        freeFolkValue = freeFolkValue - change;
                                        if (freeFolkValue < 0)
                                        {
                                            freeFolkValue = 0;
                                        }

                                        DrawMod.TGame.Data.MapObj[0].HexObj[hexX, hexY].SetHexLibVarValue(freeFolkVarNr, freeFolkValue);
                                    }
                                }
                                // Combat also strikes the hex's free folk, by floor of the
                                // percentage. The bookkeeping below runs only when some were there
                                // and some were lost.
                                if (overrulePercKill > 0)
                                {
                                    before = hed.hexFreeFolk.Value[hexX, hexY];
                                    hed.hexFreeFolk.Value[hexX, hexY] = hed.hexFreeFolk.Value[hexX, hexY] - (int)Math.Round(Math.Floor(hed.hexFreeFolk.Value[hexX, hexY] * overrulePercKill / 100.0));
                                    change = before - hed.hexFreeFolk.Value[hexX, hexY];
                                    if (change > 0)
                                    {
                                        this.Helper_ZoneLog(hed.zoneId, string.Concat(new string[]
										{
											"Free Folk in ",
											hexX.ToString(),
											",",
											hexY.ToString(),
											" decreased with ",
											(change * 100).ToString(),
											" due to combat."
										}), LogType.PrivateEconomy, LogType.PopChange, -1, 0);
                                    }
                                    if (change > 0 & before > 0)
                                    {
                                        freeFolkLoss += change;
                                        libVarName = "freefolk";
                                        int freeFolkVarNr = DrawMod.TGame.Data.FindLibVar(ref libVarName, datalib);
                                        int freeFolkValue = DrawMod.TGame.Data.MapObj[0].HexObj[hexX, hexY].GetHexLibVarValue(freeFolkVarNr);
                                        freeFolkValue = freeFolkValue - change;
                                        if (freeFolkValue < 0)
                                        {
                                            freeFolkValue = 0;
                                        }

                                        DrawMod.TGame.Data.MapObj[0].HexObj[hexX, hexY].SetHexLibVarValue(freeFolkVarNr, freeFolkValue);
                                    }
                                }
                            }
                            // Per-hex losses are summed only in pass 2. Happiness drops are
                            // weighted by the surviving count, so a hex that lost everyone adds no
                            // happiness weight.
                            if (pass == 2)
                            {
                                int diff;
                                if (pop < popOrg)
                                {
                                    diff = popOrg - pop;
                                    popLoss = popLoss + diff;
                                }
                                if (popHap < popHapOrg)
                                {
                                    diff = popHapOrg - popHap;
                                    popHapAffected = popHapAffected + pop;
                                    popHapLossWeighted = popHapLossWeighted + pop * diff;
                                }
                                if (workers < workersOrg)
                                {
                                    diff = workersOrg - workers;
                                    workerLoss = workerLoss + diff;
                                }
                                if (workerHap < workerHapOrg)
                                {
                                    diff = workerHapOrg - workerHap;
                                    workerHapAffected = workerHapAffected + workers;
                                    workerHapLossWeighted = workerHapLossWeighted + workers * diff;
                                }
                                if (colonists < colonistsOrg)
                                {
                                    diff = colonistsOrg - colonists;
                                    colonistLoss = colonistLoss + diff;
                                }
                            }
                        }
                    }
                    // After pass 1 the loop repeats once with pass 2; the do/while stops after 2.
                    pass++;
                }
                while (pass <= 2);
                // Happiness is adjusted before popLoss is subtracted, so the division uses the
                // population as it was before this turn's losses.
                if (hed.pop > 0)
                {
                    if (popHapAffected > 0)
                    {
                        // Example: a hex of 30 that lost 4 happiness and a hex of 10 that lost
                        // none give 120 weighted. With hed.pop 40 that is round(3.0) = 3 off the
                        // zone value, floored at 0.
                        int hapLoss = (int)Math.Round((double)popHapLossWeighted / hed.pop);
                        hed.popHapiness = hed.popHapiness - hapLoss;
                        if (hed.popHapiness < 0)
                        {
                            hed.popHapiness = 0;
                        }
                    }
                    // Only a positive loss is recorded in tempExposurePopLoss, and the zone
                    // population is floored at 0.
                    if (popLoss > 0)
                    {
                        hed.tempExposurePopLoss = popLoss;
                        hed.pop = hed.pop - popLoss;
                        if (0 > hed.pop)
                        {
                            hed.pop = 0;
                        }
                    }
                }
                // Workers follow the same order as population: the weighted happiness drop over
                // the pre-loss worker count, then the headcount loss.
                if (hed.worker > 0)
                {
                    if (workerHapAffected > 0)
                    {
                        int hapLoss = (int)Math.Round((double)workerHapLossWeighted / hed.worker);
                        hed.workerHapiness = hed.workerHapiness - hapLoss;
                        if (hed.workerHapiness < 0)
                        {
                            hed.workerHapiness = 0;
                        }
                    }
                    if (workerLoss > 0)
                    {
                        hed.tempExposureWorkerLoss = workerLoss;
                        hed.worker = hed.worker - workerLoss;
                        if (0 > hed.worker)
                        {
                            hed.worker = 0;
                        }
                    }
                }
                // Free folk are lowered only when the zone shows some. This total is not floored
                // at 0 here.
                if (hed.freeFolk > 0 && freeFolkLoss > 0)
                {
                    hed.freeFolk = hed.freeFolk - freeFolkLoss;
                    hed.tempExposureFreeFolkLoss = freeFolkLoss;
                }
                // The colonist loss is taken out of the location's items 9 and 12. toRemove always
                // equals colonistLoss.
                if (hed.locNr > -1)
                {
                    int weight12 = game.Data.LocObj[hed.locNr].items.list.FindWeight(12, -1, -1, -1, -1, -1);
                    int weight9 = game.Data.LocObj[hed.locNr].items.list.FindWeight(9, -1, -1, -1, -1, -1);
                    if ((weight12 > 0 | weight9 > 0) & colonistLoss > 0)
                    {
                        // Example: item 9 = 30, item 12 = 10, loss 8 gives total 40, remaining 32
                        // and ratio 0.8. Item 9 loses 30 - round(24) = 6, leaving 24; the other 2
                        // come from item 12, leaving 8.
                        int total = weight12 + weight9;
                        int remaining = total - colonistLoss;
                        float remainingRatio = (float)((double)remaining / total);
                        int toRemove = total - remaining;
                        if (weight9 > 0 & weight12 == 0)
                        {
                            weight9 = weight9 - toRemove;
                        }
                        else if (weight12 > 0 & weight9 == 0)
                        {
                            weight12 = weight12 - toRemove;
                        }
                        else if (weight9 > 0 & weight12 > 0)
                        {
                            // Item 9 gives up its proportional share, capped at the loss. Whatever
                            // remains is taken from item 12.
                            int cut = weight9 - (int)Math.Round(weight9 * remainingRatio);
                            if (cut > toRemove)
                            {
                                cut = toRemove;
                            }

                            weight9 = weight9 - cut;
                            toRemove = toRemove - cut;
                            weight12 = weight12 - toRemove;
                        }
                        // Both weights are floored at 0 in case the loss exceeds what one item
                        // held.
                        if (weight9 < 0)
                        {
                            weight9 = 0;
                        }
                        if (weight12 < 0)
                        {
                            weight12 = 0;
                        }
                        // The new weights are written only to entries that already exist; no entry
                        // is created here.
                        int itemNr = game.Data.LocObj[hed.locNr].items.list.FindNr(9, -1, -1, -1, -1, -1);
                        if (itemNr > -1)
                        {
                            game.Data.LocObj[hed.locNr].items.list.Weight[itemNr] = weight9;
                        }
                        itemNr = game.Data.LocObj[hed.locNr].items.list.FindNr(12, -1, -1, -1, -1, -1);
                        if (itemNr > -1)
                        {
                            game.Data.LocObj[hed.locNr].items.list.Weight[itemNr] = weight12;
                        }
                    }
                }
            }
            // The food charge sits outside the exposure gate. It runs for regtype 1 zones with a
            // location, using the item 9 and 12 weights after the colonist cuts above.
            if (hed.regtype == 1 & hed.locNr > -1)
            {
                int need9 = game.Data.LocObj[hed.locNr].items.list.FindWeight(9, -1, -1, -1, -1, -1);
                int need12 = game.Data.LocObj[hed.locNr].items.list.FindWeight(12, -1, -1, -1, -1, -1);
                // Negative lookups for items 9, 12 and 7 are treated as 0, so a missing item never
                // inflates the need or the stock.
                if (need9 < 0)
                {
                    need9 = 0;
                }
                if (need12 < 0)
                {
                    need12 = 0;
                }
                int food = game.Data.LocObj[hed.locNr].items.list.FindWeight(7, -1, -1, -1, -1, -1);
                if (food < 0)
                {
                    food = 0;
                }
                if (need9 > 0 | need12 > 0)
                {
                    // When food (item 7) covers the combined need, the full amount is eaten and
                    // neither item shrinks.
                    if (food >= need9 + need12)
                    {
                        if (hed.locNr > -1)
                        {
                            // Two location logs are written for item 7. Code 302 gets the amount
                            // eaten and code 303 the amount needed; here both equal the need.
                            game.Data.LocObj[hed.locNr].AddLog(302, 7, 0, need9 + need12);
                            game.Data.LocObj[hed.locNr].AddLog(303, 7, 0, need9 + need12);
                        }
                        food -= need9 + need12;
                        // The reduced food stock is handed to the location item list for item 7.
                        game.Data.LocObj[hed.locNr].items.list.Add(7, food, 0, 0, 0, 0, 0, true, false);
                        this.Helper_ZoneLog(hed.zoneId, "Recruits and Colonists consumed " + (need9 + need12).ToString() + " food. ", LogType.PublicEconomy, -1, 0);
                    }
                    else
                    {
                        // On a shortfall, code 302 logs only the food on hand, while 303 still
                        // logs the full need.
                        if (hed.locNr > -1)
                        {
                            game.Data.LocObj[hed.locNr].AddLog(302, 7, 0, food);
                            game.Data.LocObj[hed.locNr].AddLog(303, 7, 0, need9 + need12);
                        }
                        // The food stock is read again for the message. It has not changed yet, so
                        // the message shows the same amount as food.
                        this.Helper_ZoneLog(hed.zoneId, "Recruits and Colonists had a lack of food and only consumed " + game.Data.LocObj[hed.locNr].items.list.FindWeight(7, -1, -1, -1, -1, -1).ToString() + " of " + (need9 + need12).ToString() + " of food needed. ", LogType.PublicEconomy, -1, 0);
                        // On a shortfall, the unfed share is divided by 4 and the cut is rounded up.
                        // Example: food 20 against item 9 = 30 and item 12 = 10 gives 0.5 / 4 =
                        // 0.125. Item 9 loses ceil(3.75) = 4 to 26, and item 12 loses ceil(1.25) =
                        // 2 to 8.
                        float unfedShare = (float)(1.0 - (double)food / (need9 + need12));
                        unfedShare /= 4f;
                        int cut = (int)Math.Round(Math.Ceiling(need9 * unfedShare));
                        need9 -= cut;
                        if (0 > need9)
                        {
                            need9 = 0;
                        }
                        // The reduced item 9 weight is handed back to the item list, and item 12
                        // follows the same way.
                        game.Data.LocObj[hed.locNr].items.list.Add(9, need9, 0, 0, 0, 0, 0, true, false);
                        cut = (int)Math.Round(Math.Ceiling(need12 * unfedShare));
                        need12 -= cut;
                        if (0 > need12)
                        {
                            need12 = 0;
                        }
                        game.Data.LocObj[hed.locNr].items.list.Add(12, need12, 0, 0, 0, 0, 0, true, false);
                        // Item 7 is handed 0, since the food on hand was counted as fully
                        // consumed.
                        game.Data.LocObj[hed.locNr].items.list.Add(7, 0, 0, 0, 0, 0, 0, true, false);
                    }
                }
            }
        }
    }
}
