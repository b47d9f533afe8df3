/*
 * Computes a document's header totals from its detail rows and also rewrites per-row amounts,
 * discounts and taxes in place in both drBaslik and dtFisDetay. A first pass sums field 1302 and
 * the ChainDiscount results, and registers each distinct row rate from field 1448 in four slots. A
 * second pass spreads the header-level discounts onto each row, then derives the row base, extra
 * tax and tax, and fills the per-slot sums. Cent-by-cent loops then bring the rounded row figures
 * into line with the slot and header totals, before the grand total and the currency total are
 * written. The passes must run in this order because each reads values the earlier ones left in
 * the rows, the header or the four arrays.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
public partial class GlbLibSrv
{
	/// <summary>
	/// NoInlining stops the JIT from inlining this method into its callers.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void BaslikHesapla(ref DataRow drBaslik, ref DataTable dtFisDetay)
	{
		double dblKdvToplam = 0, dblBrutToplam = 0, dblIndirimToplam = 0, dblSatirIndirim, dblSatirIndirimToplam = 0;
		double dblSatirKdv, dblOncekiIndirim, dblOran, dblEkVergiToplam = 0, dblEkVergi, dblDagitilanIndirim = 0;
		double dblTutar, dblDovizToplam = 0, dblKalan, dblNetTutar, dblDahilKdvFarki = 0;
		double dblSatirToplam = 0, dblDuzeltme, dblDovizNet = 0;
		bool blnSistemDovizi, blnOranVar;
		double[] dizMatrah = new double[4];
		double[] dizSatirMatrah = new double[4];
		double[] dizKdvOranlari = new double[4];
		double[] dizHesaplananKdv = new double[4];
		double[] dizSatirKdv = new double[4];
		object drSatir;
		object strAlan;
		int i, j, iTur;

		blnSistemDovizi = StringEquals(SystemDoviz, GetRowValue(drBaslik, LookupString(1282)).ToString());

		for (i = 0; i < GetCount(GetRows(dtFisDetay)); i++)
		{
			drSatir = GetRowAt(GetRows(dtFisDetay), i);
			blnOranVar = false;
			dblTutar = StrToFloat(GetRowValue(drSatir, LookupString(1302)).ToString());
			dblBrutToplam += dblTutar;
			double[] dizIndirimler = new double[] { FieldToFloat(GetRowValue(drSatir, LookupString(1316))), FieldToFloat(GetRowValue(drSatir, LookupString(1338))), FieldToFloat(GetRowValue(drSatir, LookupString(1360))), FieldToFloat(GetRowValue(drSatir, LookupString(1382))), FieldToFloat(GetRowValue(drSatir, LookupString(1404))), FieldToFloat(GetRowValue(drSatir, LookupString(1426))) };
			dblIndirimToplam += ChainDiscount(dblTutar, dizIndirimler);

			for (j = 0; j < 4; j++)
			{
				if (dizKdvOranlari[j] == FieldToFloat(GetRowValue(drSatir, LookupString(1448))))
				{
					blnOranVar = true;
					break;
				}
			}
			if (!blnOranVar)
			{
				for (j = 0; j < 4; j++)
				{
					if (dizKdvOranlari[j] == 0d)
					{
						dizKdvOranlari[j] = FieldToFloat(GetRowValue(drSatir, LookupString(1448)));
						break;
					}
				}
			}
		}
		SetRowValue(drBaslik, LookupString(1458), dblBrutToplam);

		dblIndirimToplam = RoundMoney(dblIndirimToplam);
		dblOncekiIndirim = dblIndirimToplam;
		// The header discounts apply in a chain. The fixed amount in 1482 comes first, then
		// percent 1316 on what is left, then percent 1338 on the smaller rest, then the amount in
		// 1514. Example: gross 1000, row discounts 100, 1482 = 50, 1316 = 10 and 1338 = 5 give
		// 850, then 85 off leaving 765, then 38.25. The total written to 1546 is 273.25.
		dblKalan = dblBrutToplam - dblIndirimToplam - FieldToFloat(GetRowValue(drBaslik, LookupString(1482)));
		dblIndirimToplam = RoundMoney(dblIndirimToplam + FieldToFloat(GetRowValue(drBaslik, LookupString(1482))));
		dblTutar = RoundMoney(dblKalan * FieldToFloat(GetRowValue(drBaslik, LookupString(1316))) / 100d);
		dblKalan -= dblTutar;
		dblIndirimToplam += dblTutar;
		dblTutar = RoundMoney(dblKalan * FieldToFloat(GetRowValue(drBaslik, LookupString(1338))) / 100d);
		dblIndirimToplam = dblIndirimToplam + dblTutar + FieldToFloat(GetRowValue(drBaslik, LookupString(1514)));
		SetRowValue(drBaslik, LookupString(1546), RoundMoney(dblIndirimToplam));

		for (i = 0; i < GetCount(GetRows(dtFisDetay)); i++)
		{
			drSatir = GetRowAt(GetRows(dtFisDetay), i);
			dblTutar = FieldToFloat(GetRowValue(drSatir, LookupString(1302)));
			double[] dizSatirIndirimler = new double[] { FieldToFloat(GetRowValue(drSatir, LookupString(1316))), FieldToFloat(GetRowValue(drSatir, LookupString(1338))), FieldToFloat(GetRowValue(drSatir, LookupString(1360))), FieldToFloat(GetRowValue(drSatir, LookupString(1382))), FieldToFloat(GetRowValue(drSatir, LookupString(1404))), FieldToFloat(GetRowValue(drSatir, LookupString(1426))) };
			dblSatirIndirim = ChainDiscount(dblTutar, dizSatirIndirimler);
			dblTutar -= dblSatirIndirim;
			SetRowValue(drSatir, LookupString(1572), dblTutar);

			if (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - dblIndirimToplam > 0d)
			{
				// The row takes a share of the 1482 amount equal to its net over the gross net of
				// row discounts. Example: a row net of 450 out of 900, with 1482 = 50, adds 25.
				dblSatirIndirim += dblTutar * FieldToFloat(GetRowValue(drBaslik, LookupString(1482)).ToString()) / (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - dblOncekiIndirim);
			}
			else if (GetCount(GetRows(dtFisDetay)) == 1 && !IsNearlyEqual(FieldToFloat(GetRowValue(drBaslik, LookupString(1458))), dblOncekiIndirim))
			{
				dblSatirIndirim += dblTutar * FieldToFloat(GetRowValue(drBaslik, LookupString(1482))) / (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - dblOncekiIndirim);
			}

			dblTutar = FieldToFloat(GetRowValue(drSatir, LookupString(1302))) - dblSatirIndirim;
			dblSatirIndirim += dblTutar * FieldToFloat(GetRowValue(drBaslik, LookupString(1316))) / 100d;
			dblTutar = FieldToFloat(GetRowValue(drSatir, LookupString(1302))) - dblSatirIndirim;
			dblSatirIndirim += dblTutar * FieldToFloat(GetRowValue(drBaslik, LookupString(1338))) / 100d;
			dblTutar = FieldToFloat(GetRowValue(drSatir, LookupString(1302))) - dblSatirIndirim;

			dblOran = 0d;
			if (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - dblIndirimToplam > 0d)
			{
				// The ratio is the 1514 amount over the amount left before 1514 was taken. When
				// the discounts reach or pass gross, the ratio is 1 and the row's whole remainder
				// becomes discount. The else-if test is the exact complement of the first test.
				dblOran = FieldToFloat(GetRowValue(drBaslik, LookupString(1514))) / (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - (dblIndirimToplam - FieldToFloat(GetRowValue(drBaslik, LookupString(1514)))));
			}
			else if (FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - dblIndirimToplam <= 0d)
			{
				dblOran = 1d;
			}
			if (dblOran > 0d)
			{
				dblSatirIndirim += dblTutar * dblOran;
			}

			dblNetTutar = FieldToFloat(GetRowValue(drSatir, LookupString(1302))) - dblSatirIndirim;
			if (FieldToFloat(GetRowValue(drSatir, LookupString(1592))) > 0d)
			{
				if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
				{
					// When field 1592 is positive, a per-unit value goes into 1632. The base in
					// 1572 is then rebuilt from the rounded product, so rounding of the unit value
					// carries into the base.
					SetRowValue(drSatir, LookupString(1632), RemovePercent(dblNetTutar / FieldToFloat(GetRowValue(drSatir, LookupString(1592))), FieldToFloat(GetRowValue(drSatir, LookupString(1448)))));
				}
				else
				{
					SetRowValue(drSatir, LookupString(1632), Bolme(dblNetTutar, FieldToFloat(GetRowValue(drSatir, LookupString(1592)))));
				}
				SetRowValue(drSatir, LookupString(1572), RoundMoney(FieldToFloat(GetRowValue(drSatir, LookupString(1632))) * FieldToFloat(GetRowValue(drSatir, LookupString(1592)))));
				dblEkVergi = RoundMoney(PercentOfValue(GetRowValue(drSatir, LookupString(1572)), FieldToFloat(GetRowValue(drSatir, LookupString(1652)))));
				// The tax is forced to 0 when the product times the rate is below 0.5, which is a
				// tax under 0.005 before rounding. Example: a base of 0.4 at rate 1 gives no tax.
				if ((FieldToFloat(GetRowValue(drSatir, LookupString(1632))) * FieldToFloat(GetRowValue(drSatir, LookupString(1592))) + dblEkVergi) * FieldToFloat(GetRowValue(drSatir, LookupString(1448))) < 0.5)
				{
					dblSatirKdv = 0d;
				}
				else
				{
					dblSatirKdv = RoundMoney((FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + dblEkVergi) * FieldToFloat(GetRowValue(drSatir, LookupString(1448))) / 100d);
				}
			}
			else
			{
				if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
				{
					SetRowValue(drSatir, LookupString(1572), RemovePercent(dblNetTutar, FieldToFloat(GetRowValue(drSatir, LookupString(1448)))));
				}
				else
				{
					SetRowValue(drSatir, LookupString(1572), dblNetTutar);
				}
				dblEkVergi = RoundMoney(PercentOfValue(GetRowValue(drSatir, LookupString(1572)), FieldToFloat(GetRowValue(drSatir, LookupString(1652)))));
				dblSatirKdv = RoundMoney((FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + dblEkVergi) * FieldToFloat(GetRowValue(drSatir, LookupString(1448))) / 100d);
			}

			SetRowValue(drSatir, LookupString(1676), dblEkVergi);
			SetRowValue(drSatir, LookupString(1710), RoundMoney(dblSatirKdv));
			SetRowValue(drSatir, LookupString(1730), RoundMoney(dblSatirIndirim));
			dblSatirIndirimToplam += FieldToFloat(GetRowValue(drSatir, LookupString(1730)));
			if (FieldToFloat(GetRowValue(drSatir, LookupString(1760))) > 0d)
			{
				// Field 1778 is written only when 1760 is positive; otherwise it keeps its old
				// value.
				SetRowValue(drSatir, LookupString(1778), FieldToFloat(GetRowValue(drSatir, LookupString(1730))) / FieldToFloat(GetRowValue(drSatir, LookupString(1760))));
			}
			dblDagitilanIndirim += dblSatirIndirim;

			if (DateTimeEquals(FieldToDateTime(GetRowValue(drSatir, LookupString(1816))), TarihBos()))
			{
				SetRowValue(drSatir, LookupString(1816), FieldToDateTime(GetRowValue(drBaslik, LookupString(1816))));
			}

			if (blnSistemDovizi)
			{
				SetRowValue(drSatir, LookupString(1856), RoundMoney(FieldToFloat(GetRowValue(drSatir, LookupString(1856)))));
				dblDovizToplam += FieldToFloat(GetRowValue(drSatir, LookupString(1856)));
			}

			if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
			{
				dblDahilKdvFarki += dblSatirKdv;
			}
			dblEkVergiToplam += dblEkVergi;

			for (j = 0; j < 4; j++)
			{
				if (dizKdvOranlari[j] == FieldToFloat(GetRowValue(drSatir, LookupString(1448))))
				{
					if (FieldToFloat(GetRowValue(drSatir, LookupString(1592))) > 0d)
					{
						dizMatrah[j] = dizMatrah[j] + FieldToFloat(GetRowValue(drSatir, LookupString(1632))) * FieldToFloat(GetRowValue(drSatir, LookupString(1592))) + dblEkVergi;
					}
					else
					{
						dizMatrah[j] = dizMatrah[j] + FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + dblEkVergi;
					}
					dizSatirMatrah[j] = dizSatirMatrah[j] + FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + dblEkVergi;
					dizSatirKdv[j] = RoundMoney(dizSatirKdv[j] + FieldToFloat(GetRowValue(drSatir, LookupString(1710))));
				}
			}

			// strAlan is a column name made by joining the text of LookupString(1592) with the
			// row's 1878 value. It is read only when column 1900 exists.
			strAlan = ConcatStrings(LookupString(1592), GetRowValue(drSatir, LookupString(1878)).ToString());
			if (GetColumnIndex(GetColumns(dtFisDetay), LookupString(1900)) == -1)
			{
				dblDovizNet += FieldToFloat(GetRowValue(drSatir, LookupString(1302)));
			}
			else if (FieldToFloat(GetRowValue(drSatir, strAlan)) > 0d)
			{
				dblDovizNet += FieldToFloat(GetRowValue(drSatir, strAlan)) * FieldToFloat(GetRowValue(drSatir, LookupString(1900)));
			}
			else
			{
				dblDovizNet += FieldToFloat(GetRowValue(drSatir, LookupString(1302)));
			}
		}

		// Header 1546 is replaced by the rounded total of the unrounded row discounts. The gap to
		// the rounded row fields is then added in full to the first row that has a positive
		// discount. Example: three rows at 33.33 against 100.00 make the first row 33.34.
		SetRowValue(drBaslik, LookupString(1546), RoundMoney(dblDagitilanIndirim));
		if (dblSatirIndirimToplam != FieldToFloat(GetRowValue(drBaslik, LookupString(1546))))
		{
			for (i = 0; i < GetCount(GetRows(dtFisDetay)); i++)
			{
				if (dblSatirIndirimToplam == FieldToFloat(GetRowValue(drBaslik, LookupString(1546))))
				{
					break;
				}
				drSatir = GetRowAt(GetRows(dtFisDetay), i);
				if (FieldToFloat(GetRowValue(drSatir, LookupString(1730))) > 0d)
				{
					SetRowValue(drSatir, LookupString(1730), FieldToFloat(GetRowValue(drSatir, LookupString(1730))) + (FieldToFloat(GetRowValue(drBaslik, LookupString(1546))) - dblSatirIndirimToplam));
					dblSatirIndirimToplam = FieldToFloat(GetRowValue(drBaslik, LookupString(1546)));
				}
			}
		}
		SetRowValue(drBaslik, LookupString(1458), dblBrutToplam);

		for (j = 0; j < 4; j++)
		{
			// Tax is rounded once per rate slot on the summed base. This can differ from the sum
			// of rounded row taxes: three rows with base 0.33 at 10% give 0.03 each, for 0.09,
			// while the slot gives 0.10.
			dblKdvToplam += RoundMoney(dizMatrah[j] * dizKdvOranlari[j] / 100d);
			dizHesaplananKdv[j] = RoundMoney(dizMatrah[j] * dizKdvOranlari[j] / 100d);
		}

		// There are two rounds. Round 1 skips rows whose tax is not positive unless they have the
		// 1612 flag, and round 2 may adjust them too. Each matching row moves 0.01 toward the slot
		// total, at most once per round, and a slot stops as soon as the rounded sums agree.
		for (iTur = 1; iTur < 3; iTur++)
		{
			for (j = 0; j < 4; j++)
			{
				if (dizKdvOranlari[j] == 0d)
				{
					continue;
				}
				i = 0;
				while (i < GetCount(GetRows(dtFisDetay)))
				{
					drSatir = GetRowAt(GetRows(dtFisDetay), i);
					if ((FieldToFloat(GetRowValue(drSatir, LookupString(1710))) <= 0d && iTur == 1 && !FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
						|| RoundMoney(dizHesaplananKdv[j]) == RoundMoney(dizSatirKdv[j]))
					{
						i++;
						continue;
					}

					if (dizKdvOranlari[j] == FieldToFloat(GetRowValue(drSatir, LookupString(1448))) && dizHesaplananKdv[j] != 0d)
					{
						if (dizSatirKdv[j] > dizHesaplananKdv[j])
						{
							SetRowValue(drSatir, LookupString(1710), FieldToFloat(GetRowValue(drSatir, LookupString(1710))) - 0.01);
							dizSatirKdv[j] = dizSatirKdv[j] - 0.01;
							if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
							{
								dblDahilKdvFarki -= 0.01;
							}
						}
						else
						{
							SetRowValue(drSatir, LookupString(1710), FieldToFloat(GetRowValue(drSatir, LookupString(1710))) + 0.01);
							dizSatirKdv[j] = dizSatirKdv[j] + 0.01;
							if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
							{
								dblDahilKdvFarki += 0.01;
							}
						}
					}

					if (RoundMoney(dizHesaplananKdv[j]) == RoundMoney(dizSatirKdv[j]))
					{
						break;
					}
					i++;
				}
			}
		}

		for (j = 0; j < 4; j++)
		{
			if (dizKdvOranlari[j] == 0d)
			{
				continue;
			}
			// Rows are walked from last to first. Each row of the slot's rate moves its base by
			// 0.01 toward dizMatrah until the rounded sums match. Slots whose computed tax is 0
			// are left alone.
			for (i = GetCount(GetRows(dtFisDetay)) - 1; i > -1; i--)
			{
				drSatir = GetRowAt(GetRows(dtFisDetay), i);
				if (RoundMoney(dizSatirMatrah[j]) != RoundMoney(dizMatrah[j])
					&& dizKdvOranlari[j] == FieldToFloat(GetRowValue(drSatir, LookupString(1448)))
					&& dizHesaplananKdv[j] != 0d)
				{
					if (dizSatirMatrah[j] > dizMatrah[j])
					{
						SetRowValue(drSatir, LookupString(1572), FieldToFloat(GetRowValue(drSatir, LookupString(1572))) - 0.01);
						dizSatirMatrah[j] = dizSatirMatrah[j] - 0.01;
					}
					else
					{
						SetRowValue(drSatir, LookupString(1572), FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + 0.01);
						dizSatirMatrah[j] = dizSatirMatrah[j] + 0.01;
					}
				}
			}
		}

		SetRowValue(drBaslik, LookupString(1914), dblKdvToplam);
		// The target is gross less the reconciled discount in 1546. Flagged rows count base plus
		// tax toward it and the other rows count base only.
		SetRowValue(drBaslik, LookupString(1930), FieldToFloat(GetRowValue(drBaslik, LookupString(1458))) - FieldToFloat(GetRowValue(drBaslik, LookupString(1546))));

		for (i = 0; i < GetCount(GetRows(dtFisDetay)); i++)
		{
			drSatir = GetRowAt(GetRows(dtFisDetay), i);
			if (FieldToBoolean(GetRowValue(drSatir, LookupString(1612))))
			{
				dblSatirToplam = dblSatirToplam + FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + FieldToFloat(GetRowValue(drSatir, LookupString(1710)));
			}
			else
			{
				dblSatirToplam += FieldToFloat(GetRowValue(drSatir, LookupString(1572)));
			}
		}

		i = 0;
		// Starting from the first row, each row with a positive base moves 0.01 toward the target.
		// Each row is adjusted at most once, and the loop ends at a match or when the rows run
		// out.
		while (!IsNearlyEqual(dblSatirToplam, FieldToFloat(GetRowValue(drBaslik, LookupString(1930)))) && i < GetCount(GetRows(dtFisDetay)))
		{
			drSatir = GetRowAt(GetRows(dtFisDetay), i);
			i++;
			if (FieldToFloat(GetRowValue(drSatir, LookupString(1572))) > 0d)
			{
				if (dblSatirToplam > FieldToFloat(GetRowValue(drBaslik, LookupString(1930))))
				{
					dblDuzeltme = -0.01;
				}
				else
				{
					dblDuzeltme = 0.01;
				}
				dblSatirToplam += dblDuzeltme;
				SetRowValue(drSatir, LookupString(1572), FieldToFloat(GetRowValue(drSatir, LookupString(1572))) + dblDuzeltme);
			}
		}

		SetRowValue(drBaslik, LookupString(1954), dblEkVergiToplam);
		if (dblKdvToplam > 0d && FieldToFloat(GetRowValue(drBaslik, LookupString(1984))) > 0d)
		{
			// The field is set to the tax total times 2034 divided by 1984, and only when both the
			// tax total and 1984 are positive; otherwise it is 0.
			SetRowValue(drBaslik, LookupString(2006), RoundMoney(dblKdvToplam * (FieldToFloat(GetRowValue(drBaslik, LookupString(2034))) / FieldToFloat(GetRowValue(drBaslik, LookupString(1984))))));
		}
		else
		{
			SetRowValue(drBaslik, LookupString(2006), 0d);
		}

		if (FieldToFloat(GetRowValue(drBaslik, LookupString(2058))) > 0d)
		{
			// The field is set to the gross times the 2058 percentage, or 0 when 2058 is not
			// positive.
			SetRowValue(drBaslik, LookupString(2082), RoundMoney(dblBrutToplam * FieldToFloat(GetRowValue(drBaslik, LookupString(2058))) / 100d));
		}
		else
		{
			SetRowValue(drBaslik, LookupString(2082), 0);
		}

		// The grand total is gross, less discount and the flagged rows' tax, plus the tax and
		// extra tax totals, less fields 2006 and 2082, plus field 2098.
		SetRowValue(drBaslik, LookupString(1302), FieldToFloat(GetRowValue(drBaslik, LookupString(1458)))
			- FieldToFloat(GetRowValue(drBaslik, LookupString(1546)))
			- dblDahilKdvFarki
			+ FieldToFloat(GetRowValue(drBaslik, LookupString(1914)))
			+ FieldToFloat(GetRowValue(drBaslik, LookupString(1954)))
			- (FieldToFloat(GetRowValue(drBaslik, LookupString(2006))) + FieldToFloat(GetRowValue(drBaslik, LookupString(2082))))
			+ FieldToFloat(GetRowValue(drBaslik, LookupString(2098))));

		if (blnSistemDovizi)
		{
			// In the system-currency case, the base is replaced by the summed row 1856 values
			// times header 1760. In every case the same discount and tax adjustments are then
			// applied.
			dblDovizNet = dblDovizToplam * FieldToFloat(GetRowValue(drBaslik, LookupString(1760)));
		}
		dblDovizNet = dblDovizNet
			- FieldToFloat(GetRowValue(drBaslik, LookupString(1546)))
			- dblDahilKdvFarki
			+ FieldToFloat(GetRowValue(drBaslik, LookupString(1914)))
			+ FieldToFloat(GetRowValue(drBaslik, LookupString(1954)))
			- (FieldToFloat(GetRowValue(drBaslik, LookupString(2006))) + FieldToFloat(GetRowValue(drBaslik, LookupString(2082))));

		// The grand total is rounded half-up to two places before being copied or converted.
		SetRowValue(drBaslik, LookupString(1302), RoundHalfUp(FieldToFloat(GetRowValue(drBaslik, LookupString(1302))), 2));

		if (StringEquals(GetRowValue(drBaslik, LookupString(1282)).ToString(), SystemDoviz))
		{
			SetRowValue(drBaslik, LookupString(1856), FieldToFloat(GetRowValue(drBaslik, LookupString(1302))));
		}
		else if (FieldToFloat(GetRowValue(drBaslik, LookupString(1760))) > 0d)
		{
			// Outside the system currency, 1856 is the rounded currency total divided by 1760.
			// When 1760 is not positive, 1856 is left unchanged.
			SetRowValue(drBaslik, LookupString(1856), RoundHalfUp(dblDovizNet, 2) / FieldToFloat(GetRowValue(drBaslik, LookupString(1760))));
		}
	}
}
