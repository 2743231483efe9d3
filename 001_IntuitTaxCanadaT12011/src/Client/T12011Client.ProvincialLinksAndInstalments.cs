/*
 * Computes several return-level values on a client object by reading and writing numbered fields
 * of groups reached from it. It fills or clears one of two three-field text blocks by a choice
 * byte, and works out the instalment columns, method code and payments. It also sums weighted T3
 * slip boxes across client and spouse, and writes tuition amounts onto each linked dependant's
 * provincial S11 group. Last, it picks a TP1 code with its e-file text and finishes each
 * provincial S11 group. Field 18 of an S11 group, written by the dependant link, feeds field 15 in
 * ProvincialFinishS11, which UnusedTuitonAmountMJ then copies.
 */
using System;
using System.Collections.Generic;

namespace Intuit.Tax.Canada.T12011.Client
{
#region T2011Client

///<summary>
/// T12011 class
///</summary>
public partial class T12011Client : Intuit.Tax.Canada.T1.Client.T1Client, ProFileTL.Client.IGPClient, ProFileTL.Client.IGPClientTaxConstants, ProFileTL.Client.IGPClient4, ProFileTL.Client.IGPClient2, ProFileTL.Client.IClientT1013Batch, ProFileTL.Client.IGPClientTP1XMLBuilder
{

  /// <summary>
  /// Fills one of two three-field text blocks of the group from client values, chosen by B[2]: 1
  /// fills fields 1 to 3, 2 fills fields 4 to 6. Each filled field gets WasModified, since the
  /// masks keep every existing flag and add that one, marking it as written by this code. A block
  /// that is not chosen but whose first field still has WasModified is emptied, except fields
  /// flagged Audited, and both flags are cleared. So switching B[2] from 1 to 2 moves the text
  /// instead of leaving a stale copy, and any other B[2] value clears whichever block was filled.
  /// </summary>
  public static void CalcEFILEForms_CompleteT115X(T12011Client client, Intuit.Tax.Engine.Group.TSingleGroup tempT115X)
  {
    int Index;
    if (tempT115X.B[2] == 1)
    {
      for (Index = 1; Index <= 3; Index++)
        tempT115X.AndOrSF(Index, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.WasModified);
      tempT115X.S[1] = client.T1Calc.S[0];
      tempT115X.S[2] = client.T1Info.S[11];
      tempT115X.S[3] = client.T1Info.S[1];
    }
    else
      if (((int)tempT115X.SF[1] & (int)ProFileTL.Field.FieldFlags.WasModified) != 0)
      {
        for (Index = 1; Index <= 3; Index++)
        {
          // Only unaudited text is wiped; an Audited field keeps its text but loses both flags, so
          // a later pass no longer treats it as written by this code.
          if (((int)tempT115X.SF[Index] & (int)ProFileTL.Field.FieldFlags.Audited) == 0)
            tempT115X.S[Index] = "";
          tempT115X.AndOrSF(Index, ~(ProFileTL.Field.FieldFlags.Audited | ProFileTL.Field.FieldFlags.WasModified), (ProFileTL.Field.FieldFlags)0);
        }
      }

    if (tempT115X.B[2] == 2)
    {
      for (Index = 4; Index <= 6; Index++)
        tempT115X.AndOrSF(Index, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.WasModified);
      tempT115X.S[4] = client.T1Calc.S[0];
      tempT115X.S[5] = client.T1Info.S[11];
      tempT115X.S[6] = client.T1Info.S[1];
      // Returning here skips the clearing branch, which cannot apply anyway since B[2] is 2.
      return;
    }
    else
      if (((int)tempT115X.SF[4] & (int)ProFileTL.Field.FieldFlags.WasModified) != 0)
      {
        for (Index = 4; Index <= 6; Index++)
        {
          if (((int)tempT115X.SF[Index] & (int)ProFileTL.Field.FieldFlags.Audited) == 0)
            tempT115X.S[Index] = "";
          tempT115X.AndOrSF(Index, ~(ProFileTL.Field.FieldFlags.Audited | ProFileTL.Field.FieldFlags.WasModified), (ProFileTL.Field.FieldFlags)0);
        }
      }
  }

  // 
  //-----  Procedure CalcInstall - return void  -----
  // 
  public static void CalcInstall(T12011Client client)
  {


  

    // Fields form three parallel columns: the first uses fields 1, 4, 7 up to 40, 43, 46, the
    // second 2, 5, 8 up to 47 and the third 3, 6, 9 up to 48. Each column sums its upper lines,
    // sums its deductions, stores the CFindPos of the difference in two fields, then adds one more
    // line. Only the second column has its inputs copied from T1 and other groups here; the first
    // and third are read as they already stand.
    client.T1Instalments[10] = client.T1Instalments.NCSum(1, 4, 7);
    client.T1Instalments[34] = client.T1Instalments.NCSum(13, 16, 19, 22, 25, 31);
    // Stores the same value in field 37, which is later compared with the threshold, and in field
    // 40, which feeds the column total in field 46.
    Intuit.Tax.Engine.Util.StructUtil.Assign2Values(client.T1Instalments, 37, client.T1Instalments, 40, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(client.T1Instalments[10] - client.T1Instalments[34]));
    client.T1Instalments[46] = client.T1Instalments.NCSum(40, 43);
    client.T1Instalments[2] = client.T1[310];
    client.T1Instalments[5] = client.T1SocialBenefitsRepayment[32];
    client.T1Instalments[8] = client.T1.NCSum(313, 331);
    client.T1Instalments[11] = client.T1Instalments.NCSum(2, 5, 8);
    client.T1Instalments[14] = client.T1[317];
    client.T1Instalments[17] = client.T1.NCSum(318, 335);
    client.T1Instalments[20] = client.T1[330];
    client.T1Instalments[23] = client.T1[321];
    client.T1Instalments[26] = client.T1[322];
    client.T1Instalments[32] = client.T1[326];
    client.T1Instalments[35] = client.T1Instalments.NCSum(14, 17, 20, 23, 26, 32);
    Intuit.Tax.Engine.Util.StructUtil.Assign2Values(client.T1Instalments, 38, client.T1Instalments, 41, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(client.T1Instalments[11] - client.T1Instalments[35]));
    // Field 44 is zeroed when T1Calc[0] is 70 or more or when the T4APSummary NCSum(6, 1) is
    // positive; otherwise it takes T1 field 311, so the second column's total in field 47 includes
    // it only in that case.
    if (client.T1Calc[0] >= 70.00m || (client.T4APSummary.NCSum(6, 1) > 0.00m))
      client.T1Instalments[44] = 0.00m;
    else
      client.T1Instalments[44] = client.T1[311];
    client.T1Instalments[47] = client.T1Instalments.NCSum(41, 44);
    client.T1Instalments[12] = client.T1Instalments.NCSum(3, 6, 9);
    client.T1Instalments[36] = client.T1Instalments.NCSum(15, 18, 21, 24, 27, 33);
    Intuit.Tax.Engine.Util.StructUtil.Assign2Values(client.T1Instalments, 39, client.T1Instalments, 42, Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(client.T1Instalments[12] - client.T1Instalments[36]));
    client.T1Instalments[48] = client.T1Instalments.NCSum(42, 45);

    // Every threshold comparison below uses this value, chosen by the province byte T1.B[6]: code
    // 6 picks QuebecInstalmentThreeshold and any other code the federal one.
    decimal Inst;
    if (client.T1.B[6] == 6)
      Inst = TaxConstants.QuebecInstalmentThreeshold;
    else
      Inst = TaxConstants.FederalInstalmentThreeshold;

    // InstNo stays 0 unless one of the two blocks below sets it; 0 reaches the default branch of
    // the switch, which clears every payment field.
    int InstNo = 0;

    //Optional Instalments 

    if (client.T1Info[4] == 0.00m && client.T1Instalments.B[1] != 1)
    {
      if (client.T1Instalments[37] > Inst &&
       (client.T1Instalments[38] > Inst || client.T1Instalments[39] > Inst))
      {
        InstNo = 1;
      }
      else if (client.T1Instalments[10] == 0.00m)
      {
        if (client.T1Instalments[38] > Inst || client.T1Instalments[39] > Inst)
        {
          if (client.T1Instalments[47] > 0.00m)
          {
            if (client.T1Instalments[48] >= client.T1Instalments[47])
              InstNo = 2;
            else
              InstNo = 3;
          }
        }
      }
    }

    //Required Instalments 

    if (client.T1Info[4] == 0.00m && client.T1Instalments.B[1] == 1)
    {
      if (client.T1Instalments[10] == 0.00m && client.T1Instalments[38] > Inst &&
       client.T1Instalments[39] > Inst)
      {
        InstNo = 4;
      }
      else
      {
        if (client.T1Instalments[10] > 0.00m && client.T1Instalments[37] > Inst &&
         client.T1Instalments[38] > Inst && client.T1Instalments[39] > Inst)
        {
          InstNo = 4;
        }
      }
    }
    // The chosen code, 0 to 4, is kept in B[0] and the switch reads it back from there.
    client.T1Instalments.B[0] = Convert.ToByte(InstNo);
    switch (client.T1Instalments.B[0])
    {
      case 1:
        // Code 1 splits the first column's total, field 46, into four equal CDollar amounts; 4000
        // gives 1000 in each of fields 50 to 53. Field 55 is zeroed because only code 4 uses it.
        client.T1Instalments[50] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[46] / 4));
        client.T1Instalments[51] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[46] / 4));
        client.T1Instalments[52] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[46] / 4));
        client.T1Instalments[53] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[46] / 4));
        client.T1Instalments[55] = 0.00m;
        break;
      case 2:
        // Code 2 does the same with the second column's total in field 47.
        client.T1Instalments[50] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[47] / 4));
        client.T1Instalments[51] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[47] / 4));
        client.T1Instalments[52] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[47] / 4));
        client.T1Instalments[53] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[47] / 4));
        client.T1Instalments[55] = 0.00m;
        break;
      case 3:
        // Code 3 fills the first two payments from the third column's total, field 48, and splits
        // what is left of field 47 over the last two: with 48 at 1000 and 47 at 3000, fields 50
        // and 51 get 250 each, and 52 and 53 each get half of the CFindPos of 3000 less 500, which
        // is 1250.
        client.T1Instalments[50] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[48] / 4));
        client.T1Instalments[51] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[48] / 4));
        client.T1Instalments[52] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(client.T1Instalments[47] - client.T1Instalments.Sum(50, 51)) / 2);
        client.T1Instalments[53] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(client.T1Instalments[47] - client.T1Instalments.Sum(50, 51)) / 2);
        client.T1Instalments[55] = 0.00m;
        break;
      case 4:
        // Code 4 leaves the four payment fields empty and puts two thirds of one amount, through
        // CDollar, in field 55. That amount is the smaller of fields 46 and 47 when field 10 is
        // positive, otherwise field 47 alone; 46 at 3000 and 47 at 4500 gives 2000.
        client.T1Instalments.ClearReals(50, 51, 52, 53);
        if (client.T1Instalments[10] > 0.00m)
          client.T1Instalments[55] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((Intuit.Tax.ProfileSupport.Util.MathUtil.CFindMin(client.T1Instalments[46], client.T1Instalments[47]) * 2) / 3);
        else
          client.T1Instalments[55] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[47] * 2) / 3);
        break;
      default:
        client.T1Instalments.ClearReals(50, 51, 52, 53, 55);
        break;
    }
    // Field 54 totals the payment fields, zero after code 4 or the default, and field 56 holds a
    // quarter of that total.
    client.T1Instalments[54] = client.T1Instalments.Sum(50, 53);
    client.T1Instalments[56] = Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar((client.T1Instalments[54] / 4));

    // Raises the instalment question audit only when B[1] is 0, T1.NCSum(43, 45) is positive,
    // T1Info[4] is zero and any of fields 37 to 39 exceeds the threshold; the chosen code plays no
    // part.
    if (client.T1Instalments.B[1] == 0 && client.T1.NCSum(43, 45) > 0.00m && client.T1Info[4] == 0.00m)
      if (client.T1Instalments[37] > Inst || client.T1Instalments[38] > Inst ||
       client.T1Instalments[39] > Inst)
      {
        client.AddAudit(T12011Main.adInstalmentQuestion);
      }

  }

  /// <summary>
  /// Sums one box across every T3 slip of the client and, when a spouse exists, of the spouse. Each
  /// slip's box is scaled by field 21 divided by 10000, taken as 1 when that field is zero, and by
  /// a percentage: field 19 for the client's own slips but field 0 for the spouse's. Box 1000,
  /// field 21 at 5000 and field 19 at 40 gives 1000 times 0.5 times 0.4, or 200. Each slip is
  /// rounded with CDollar before it is added; the backward loop order does not change the total.
  /// </summary>
  private static decimal SumT3Box(T12011Client client, int box)
  {
    Intuit.Tax.Engine.Group.TSingleGroup ChildT3;
    decimal TPF1Y;
    decimal SumT3Box = 0m;

    for (int i = client.T3Table.GroupCount - 1; i >= 0; i--)
    {
      ChildT3 = client.T3Table[i];
      TPF1Y = ChildT3[21] / 10000.00m; //Percent
      if (TPF1Y == 0.00m) TPF1Y = 1.00m;
      SumT3Box += Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(ChildT3[box] * TPF1Y * (ChildT3[19] / 100.00m));
    }

    // The spouse is cast to T12011Client so its T3Table can be read; a null spouse skips the
    // second loop.
    T12011Client Spouse = (T12011Client)client.Spouse;
    if (Spouse != null)
    {
      for (int i = Spouse.T3Table.GroupCount - 1; i >= 0; i--)
      {
        ChildT3 = Spouse.T3Table[i];
        TPF1Y = ChildT3[21] / 10000.00m; //Percent
        if (TPF1Y == 0.00m) TPF1Y = 1.00m;
        SumT3Box += Intuit.Tax.ProfileSupport.Util.MathUtil.CDollar(ChildT3[box] * TPF1Y * (ChildT3[0] / 100.00m));
      }
    }

    return SumT3Box;
  }

  // 
  //-----  Procedure ProvincialLinkToDependants - return void  -----
  // 
  //     // called by ProvincialLinkToDependants
  private static void ProvincialLinkToDependants_ProvincialLink(T12011Client T1Client, T12011Client T1Spouse, int DependantNo, Intuit.Tax.Engine.Group.TSingleGroup ADependantS11, Intuit.Tax.Engine.Group.TExpandingGroup ProvTuitionEducationTable, Intuit.Tax.Engine.Group.TExpandingGroup SpouseProvTuitionEducationTable)
  {
    // Follows the link from this dependant row to a record in the client's provincial tuition
    // table and, with a spouse, from the spouse's dependant row at the same index DependantNo to a
    // record in the spouse's table. Either lookup may give null.
    Intuit.Tax.Engine.Group.TSingleGroup TuitionEducationOntario = ((Intuit.Tax.Engine.Group.TPrimativeGroup)T1Client.T1DependantTable[DependantNo]).FindLinkSingle(ProvTuitionEducationTable);
    Intuit.Tax.Engine.Group.TSingleGroup TuitionEducationOntarioSpouse = null;
    if (T1Spouse != null)
    {
      TuitionEducationOntarioSpouse = ((Intuit.Tax.Engine.Group.TPrimativeGroup)T1Spouse.T1DependantTable[DependantNo]).FindLinkSingle(SpouseProvTuitionEducationTable);
    }

    // Field 2 of each record found is added; with no link on either side the dependant gets 0, so
    // a removed link clears a value written earlier.
    decimal SchL1Q;
    SchL1Q = 0.00m;

    if (TuitionEducationOntario != null)
      SchL1Q = TuitionEducationOntario[2];

    if (TuitionEducationOntarioSpouse != null)
      SchL1Q += TuitionEducationOntarioSpouse[2];

    // ChangeMode is switched for the write and set to the 128 value in the finally block even if
    // the assignment throws; a group whose mode equals the 2048 value is left alone in both
    // places.
    if (ADependantS11.ChangeMode != (ProFileTL.Field.FieldFlags)2048)
      ADependantS11.ChangeMode = (ProFileTL.Field.FieldFlags)65600;

    try
    {
      ADependantS11[18] = SchL1Q;
    }
    finally
    {
      if (ADependantS11.ChangeMode != (ProFileTL.Field.FieldFlags)2048)
        ADependantS11.ChangeMode = (ProFileTL.Field.FieldFlags)128;
    }
  }



  /// <summary>
  /// For each dependant row of the client, finds that dependant's own return in the family file
  /// list by the row's S[0], S[1] and field 1. It then writes tuition amounts linked from the
  /// client's and the spouse's provincial tables into the matching S11 group of that return. The
  /// client's province byte T1.B[6] picks the S11 group and tables; codes missing from the switch
  /// write nothing. Rows that match no return, the client, the spouse or a return already handled
  /// are skipped.
  /// </summary>
  private static void ProvincialLinkToDependants(T12011Client T1Client, T12011Client T1Spouse, ProFileTL.File.IFamilyFileList FamilyFileList)
  {
    LogProcedure("procedure ProvincialLinkToDependants");
    List<ProFileTL.Client.IGPClient> DependantList = new List<ProFileTL.Client.IGPClient>();
    try
    {
      for (int DependantNo = 0; DependantNo < T1Client.T1DependantTable.GroupCount; DependantNo++)
      {
        Intuit.Tax.Engine.Group.TSingleGroup ADependantS11 = T1Client.T1DependantTable[DependantNo];
        ProFileTL.Client.IGPClient ChildClient = T1Client.GPFormSet.FindClientFromList(FamilyFileList, ADependantS11.S[0], ADependantS11.S[1], ADependantS11[1]);
        T12011Client LinkClient = null;
        if (ChildClient != null)
          LinkClient = (T12011Client)ChildClient.ObjectPointer;
        // DependantList holds returns already updated, so when two rows match the same return only
        // the first row writes.
        if (LinkClient != null && LinkClient != T1Client && LinkClient != T1Spouse && DependantList.IndexOf(ChildClient) < 0)
        {
          // The two switches differ only in passing the spouse's table or null, since the spouse's
          // dependant table is read only when T1Spouse is not null.
          if (T1Spouse != null)
            switch ((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1.B[6])
            {
              case (Intuit.Tax.ProfileSupport.Province.T1Province)1:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.BCS11, T1Client.BCCreditsTuitionEducationTable, T1Spouse.BCCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)2:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.ABS11, T1Client.ABCreditsTuitionEducationTable, T1Spouse.ABCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)3:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.SKS11, T1Client.SKCreditsTuitionEducationTable, T1Spouse.SKCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)4:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.MBS11, T1Client.MBCreditsTuitionEducationTable, T1Spouse.MBCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)5:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.ONS11, T1Client.ONCreditsTuitionEducationTable, T1Spouse.ONCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)8:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NSS11, T1Client.NSCreditsTuitionEducationTable, T1Spouse.NSCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)10:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NFS11, T1Client.NFCreditsTuitionEducationTable, T1Spouse.NFCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)9:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.PES11, T1Client.PECreditsTuitionEducationTable, T1Spouse.PECreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)12:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NTS11, T1Client.NTCreditsTuitionEducationTable, T1Spouse.NTCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)17:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NUS11, T1Client.NUCreditsTuitionEducationTable, T1Spouse.NUCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)7:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NBS11, T1Client.NBCreditsTuitionEducationTable, T1Spouse.NBCreditsTuitionEducationTable);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)11:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.YTS11, T1Client.YTCreditsTuitionEducationTable, T1Spouse.YTCreditsTuitionEducationTable);
                break;
            }//switch
          else
            switch ((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1.B[6])
            {
              case (Intuit.Tax.ProfileSupport.Province.T1Province)1:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.BCS11, T1Client.BCCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)2:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.ABS11, T1Client.ABCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)3:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.SKS11, T1Client.SKCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)4:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.MBS11, T1Client.MBCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)5:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.ONS11, T1Client.ONCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)8:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NSS11, T1Client.NSCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)10:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NFS11, T1Client.NFCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)9:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.PES11, T1Client.PECreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)12:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NTS11, T1Client.NTCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)17:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NUS11, T1Client.NUCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)7:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.NBS11, T1Client.NBCreditsTuitionEducationTable, null);
                break;
              case (Intuit.Tax.ProfileSupport.Province.T1Province)11:
                ProvincialLinkToDependants_ProvincialLink(T1Client, T1Spouse, DependantNo, LinkClient.YTS11, T1Client.YTCreditsTuitionEducationTable, null);
                break;
            }//switch
          DependantList.Add(ChildClient);
        }
      } //for
    }
    finally
    {
      // The finally block empties and drops the list whether or not the loop threw.
      while (DependantList.Count > 0)
        DependantList.RemoveAt(0);
      DependantList = null;
    }
  }


  /// <summary>
  /// Works out one TP1 code from Values and fills the e-file text field. The first entry with a
  /// positive Value sets the code, and every further positive entry switches it to MultipleCode and
  /// adds its padded code to the "Codes" text, joined by " et ". With codes 3 and 7 both positive
  /// the result is MultipleCode, and the text is "Codes", the padded 3, " et ", the padded 7, then
  /// TradePersonHack. With no positive entry the result is 0.
  /// </summary>
  public static int NewTP1Code(T12011Client Client, T12011Client.TTP1Code[] Values, int OtherCode, int MultipleCode, Intuit.Tax.Engine.Group.TExpandingGroup OtherTable, decimal TotalValue, Intuit.Tax.Engine.Util.StructUtil.TValueRef EFileField, int TP1CodeAudit, string OtherDesc, string TradePersonHack)
  {

    int TotalItems;
    int NewCode;
    int i;
    TotalItems = 0;
    NewCode = 0;
    String strCodes = "Codes";

    for (i = 0; i <= Values.GetUpperBound(0); i++)
    {
      if (Values[i].Value > 0.00m)
      {
        if (TotalItems == 0)
        {
          NewCode = Values[i].Code;
          strCodes = String.Format("{0} {1}", strCodes, Intuit.Tax.ProfileSupport.Util.StrUtil.IPadZero(Values[i].Code, 2));
        }
        else
        {
          NewCode = MultipleCode;
          strCodes = String.Format("{0} et {1}", strCodes, Intuit.Tax.ProfileSupport.Util.StrUtil.IPadZero(Values[i].Code, 2));
        }
        TotalItems++;
      }
    }

    // When the result is OtherCode, which needs OtherCode above 0, the text describes the other
    // item. OtherDesc wins if given; else the first row's S[0] of OtherTable is used when the
    // table's SumSlips(0) equals TotalValue. Failing both, text this code wrote earlier, flagged
    // WasModified, is removed while user text stays, and TP1CodeAudit is raised if the field ends
    // empty, unless it is -1.
    if (OtherCode > 0 && NewCode == OtherCode)
    {
      if (!String.IsNullOrEmpty(OtherDesc))
      {
        EFileField.Group.AndOrSF(EFileField.Index, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.WasModified);
        EFileField.Group.S[EFileField.Index] = OtherDesc;
      }
      else
        if (OtherTable != null && OtherTable.GroupCount > 0 && OtherTable.SumSlips(0) == TotalValue)
        {
          EFileField.Group.AndOrSF(EFileField.Index, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.WasModified);
          EFileField.Group.S[EFileField.Index] = OtherTable[0].S[0];
        }
        else
        {
          if ((EFileField.Group.SF[EFileField.Index] & ProFileTL.Field.FieldFlags.WasModified) == ProFileTL.Field.FieldFlags.WasModified)
            EFileField.Group.S[EFileField.Index] = "";
          EFileField.Group.AndOrSF(EFileField.Index, ~(ProFileTL.Field.FieldFlags.Audited | ProFileTL.Field.FieldFlags.WasModified), (ProFileTL.Field.FieldFlags)0);
          if (EFileField.Group.S[EFileField.Index] == "" && TP1CodeAudit != -1)
            Client.AddAudit(TP1CodeAudit);
        }
    }
    else
    {
      // In any other case the field is marked as written here and holds the codes text only for a
      // true multiple; a single code or 0 empties it, even text a user typed.
      EFileField.Group.AndOrSF(EFileField.Index, ~(ProFileTL.Field.FieldFlags)0, ProFileTL.Field.FieldFlags.WasModified);
      if (NewCode == MultipleCode && TotalItems > 1)
        EFileField.Group.S[EFileField.Index] = String.Format("{0}{1}", strCodes, TradePersonHack);
      else
        EFileField.Group.S[EFileField.Index] = "";
    }

    return NewCode;
  }

  /// <summary>
  /// The shorter overloads fill the trailing arguments with no audit (-1), no OtherDesc ("") and no
  /// TradePersonHack suffix ("").
  /// </summary>
  public static int NewTP1Code(T12011Client Client, T12011Client.TTP1Code[] Values, int OtherCode, int MultipleCode, Intuit.Tax.Engine.Group.TExpandingGroup OtherTable, decimal TotalValue, Intuit.Tax.Engine.Util.StructUtil.TValueRef EFileField)
  {
    return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, -1);

  }

  public static int NewTP1Code(T12011Client Client, T12011Client.TTP1Code[] Values, int OtherCode, int MultipleCode, Intuit.Tax.Engine.Group.TExpandingGroup OtherTable, decimal TotalValue, Intuit.Tax.Engine.Util.StructUtil.TValueRef EFileField, int TP1CodeAudit)
  {
    return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, TP1CodeAudit, "");
  }

  public static int NewTP1Code(T12011Client Client, T12011Client.TTP1Code[] Values, int OtherCode, int MultipleCode, Intuit.Tax.Engine.Group.TExpandingGroup OtherTable, decimal TotalValue, Intuit.Tax.Engine.Util.StructUtil.TValueRef EFileField, int TP1CodeAudit, string OtherDesc)
  {
    return NewTP1Code(Client, Values, OtherCode, MultipleCode, OtherTable, TotalValue, EFileField, TP1CodeAudit, OtherDesc, "");
  }

  /// <summary>
  /// Copies field 15 of the S11 group for the client's province code T1.B[6] into T2203 field 40,
  /// or 0 for a code not listed. Field 15 is set by ProvincialFinishS11, so that must run first for
  /// a current value.
  /// </summary>
  public static void UnusedTuitonAmountMJ(T12011Client T1Client)
  {
    LogProcedure("procedure UnusedTuitionAmountMJ");

    switch ((Intuit.Tax.ProfileSupport.Province.T1Province)T1Client.T1.B[6])
    {
      case (Intuit.Tax.ProfileSupport.Province.T1Province)1:
        T1Client.T2203[40] = T1Client.BCS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)2:
        T1Client.T2203[40] = T1Client.ABS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)3:
        T1Client.T2203[40] = T1Client.SKS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)4:
        T1Client.T2203[40] = T1Client.MBS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)5:
        T1Client.T2203[40] = T1Client.ONS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)7:
        T1Client.T2203[40] = T1Client.NBS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)8:
        T1Client.T2203[40] = T1Client.NSS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)9:
        T1Client.T2203[40] = T1Client.PES11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)10:
        T1Client.T2203[40] = T1Client.NFS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)11:
        T1Client.T2203[40] = T1Client.YTS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)12:
        T1Client.T2203[40] = T1Client.NTS11[15];
        break;
      case (Intuit.Tax.ProfileSupport.Province.T1Province)17:
        T1Client.T2203[40] = T1Client.NUS11[15];
        break;
      default:
        T1Client.T2203[40] = 0.0m;
        break;
    }//switch
  }

  // 
  //-----  Procedure ProvincialFinishS11 - return void  -----
  // 
  //     // called by ProvincialFinishS11
  private static void ProvincialFinishS11_OneProvince(Intuit.Tax.Engine.Group.TSingleGroup ProvS11)
  {
    // Field 15 gets the Sum of fields 17 and 18, field 18 being the value
    // ProvincialLinkToDependants writes on dependant returns; field 16 gets the CFindPos of field
    // 9 less field 15, so field 9 at 5000 and 15 at 3200 stores the CFindPos of 1800.
    ProvS11[15] = ProvS11.Sum(17, 18);
    ProvS11[16] = Intuit.Tax.ProfileSupport.Util.MathUtil.CFindPos(ProvS11[9] - ProvS11[15]);
  }



  /// <summary>
  /// Finishes all twelve provincial S11 groups whatever the client's province, so each keeps fields
  /// 15 and 16 in step with its inputs.
  /// </summary>
  private static void ProvincialFinishS11(T12011Client client)
  {
    LogProcedure("procedure ProvincialFinishS11");
    ProvincialFinishS11_OneProvince(client.BCS11);
    ProvincialFinishS11_OneProvince(client.ABS11);
    ProvincialFinishS11_OneProvince(client.SKS11);
    ProvincialFinishS11_OneProvince(client.ONS11);
    ProvincialFinishS11_OneProvince(client.NSS11);
    ProvincialFinishS11_OneProvince(client.NFS11);
    ProvincialFinishS11_OneProvince(client.PES11);
    ProvincialFinishS11_OneProvince(client.NTS11);
    ProvincialFinishS11_OneProvince(client.NUS11);
    ProvincialFinishS11_OneProvince(client.MBS11);
    ProvincialFinishS11_OneProvince(client.NBS11);
    ProvincialFinishS11_OneProvince(client.YTS11);
  }


  /// <summary>
  /// Builds a concatenated address using the indexes of the address fields in the corresponding group.
  /// </summary>
  /// <param name="aT1SingleGroup">The Group object containing address fields (T1WorkArea, Person or other)</param>
  /// <param name="indexes">Indexes of address fields of the T1 instance passed in.</param>
  /// <param name="aptIndex">The index of the Apt field</param>
  /// <returns>The formated address field</returns>
  public static string GetAddress(Intuit.Tax.Engine.Group.TSingleGroup aT1SingleGroup, int[] indexes, int aptIndex)
  {
    // Builds the apt value plus "-", then each non-empty field at the listed indexes followed by a
    // space, and trims the trailing space: apt "4" with fields "A" and "B" gives "4-A B". An
    // aptIndex of 0 or less leaves the apt out, and empty fields are skipped so no double spaces
    // appear.
    string address = "";

    if (aptIndex > 0 && !string.IsNullOrEmpty(aT1SingleGroup.S[aptIndex]))
    {
      address += aT1SingleGroup.S[aptIndex] + "-";
    }

    for (int i = indexes.GetLowerBound(0); i <= indexes.GetUpperBound(0); i++)
    {
      int j = indexes[i];
      if (!string.IsNullOrEmpty(aT1SingleGroup.S[j]))
      {
        address += aT1SingleGroup.S[j] + " ";
      }
    }

    return address.Trim();
  }
}
#endregion
}
