/*
 * Converts a VDA 4905 serial delivery call-off message into an HTML page built up in sHtml. The
 * message is a string of fixed 128-character records. The constructor cuts the message into
 * records, then walks them through a state machine keyed on the previous record type. It builds
 * one parsed record object per accepted record and reports any disallowed order through
 * iConversionStatus and sConversionError rather than by exceptions. Only when no problem was
 * recorded does a second pass group the parsed records per 512 record and hand each group to
 * add512Item, which uses createPosition for the schedule rows. The outer HTML is always closed at
 * the end of the constructor, so a failed conversion still yields a complete but empty page.
 */
using System;

using System.Collections;

namespace VDA4905_2HTML {
  /// <summary>
  /// VDA 4905 - Serielle Lieferabrufe - Release 2.0/96
  /// </summary>
  class VDA4905 {
    /// <summary>
    /// Each detected problem overwrites this message, so after a message with several problems only
    /// the last one found remains.
    /// </summary>
    public String sConversionError = "";
    /// <summary>
    /// 0 means the message was accepted. 1 is a length not divisible by 128, 2 a missing 511 start
    /// or 519 end, and 3 to 10 an unexpected record for the parser's current state, with 9 shared
    /// by the states after 517 and 518. Like the message, only the last problem found is kept.
    /// </summary>
    public int iConversionStatus = 0;
    /// <summary>
    /// Starts with an open table and an open row. The constructor appends the record blocks and the
    /// closing tags, so the value is complete only after construction.
    /// </summary>
    public String sHtml = "<HTML><HEAD><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" /></HEAD><BODY><TABLE BORDER=\"1\" WIDTH=\"100%\"><TR>";
    /// <summary>
    /// Raw 128-character records in message order, filled before any parsing.
    /// </summary>
    private ArrayList alElements = new ArrayList();
    /// <summary>
    /// Parsed record objects in the order they were accepted; a record that broke the sequence is
    /// not added.
    /// </summary>
    private ArrayList alData = new ArrayList();

    /// <summary>
    /// Set by createPosition when it meets the 555555 marker. It is reset at the start of each
    /// add512Item call, so the switch never carries from one 512 group into the next.
    /// </summary>
    private bool bAllRemainingFieldsArePeriodicCallOffFields = false;

    /// <summary>
    /// Running counts per record type, each passed to the next record's constructor as its index.
    /// After construction they hold how many records of each type were accepted.
    /// </summary>
    public int i511Count = 0, i512Count = 0, i513Count = 0,
               i514Count = 0, i515Count = 0, i517Count = 0,
               i518Count = 0, i519Count = 0;

    /// <summary>
    /// Runs the whole conversion; callers only construct the object and then read sHtml and the
    /// status fields.
    /// </summary>
    public VDA4905(String sVdaMessage) {
       // cut vda message in 128 char segements and put into arraylist
      String sBuf = sVdaMessage;
      // Example: a 384-character message yields three records and leaves sBuf empty, while a
      // 390-character one leaves six characters behind.
      while (sBuf.Length >= 128) {
        alElements.Add(sBuf.Substring(0,128));
        sBuf=sBuf.Remove(0,128);
      }
      // The leftover is dropped and parsing continues with the complete records. Any later check
      // can only set another nonzero code, so no HTML body is generated.
      if(sBuf.Length!=0) {
        iConversionStatus = 1;
        sConversionError = "Textnachricht enthält keine 128 Zeichen großen Blöcke ! ->" + sVdaMessage;
      }
      
      // Holds the type of the last accepted record, with "" meaning nothing accepted yet. It
      // advances only on an accepted record, so after a rejected record the next one is checked
      // against the same state.
      String sLastDataSegment = "";
      // The envelope check looks only at the first three characters of the first and last records;
      // everything in between is checked by the state machine below.
      if(alElements.Count > 0 &&
         ((String)alElements[0]).StartsWith("511") && 
         ((String)alElements[alElements.Count-1]).StartsWith("519")) {
        sLastDataSegment = "";
        for(int i=0; i<alElements.Count; i++ ) {
          String sBuf2 = (String)alElements[i];
          // Allowed transitions: 511 to 512; 512 to 513; 513 and 514 to 512, 514, 515, 517, 518 or
          // 519; 515 to 512, 517, 518 or 519; 517 to 512, 518 or 519; 518 to 512, 518 or 519;
          // nothing after 519. A 512 always starts a new call-off position, and a 511 is accepted
          // only as the first record.
          switch(sLastDataSegment) {
            case "": 
            {
              // Only the first record reaches this state, and the envelope check above has already
              // required it to start with 511.
              if(sBuf2.StartsWith("511")) {
                VDA4905_511 ds = new VDA4905_511(sBuf2, i511Count);
                i511Count++;
                alData.Add(ds);
                sLastDataSegment = "511";
              } else {
                iConversionStatus = 3;
                sConversionError = "Messages does not start with Element 511 ! ->" + sVdaMessage;
              }
              break;
            }   // ------- case "" end

            case "511": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else {
                iConversionStatus = 4;
                sConversionError = "Wrong follow up segement. Expected was 512 after 511. Found was:"+sBuf2;
              }
              break;
            }   // ------- case "511" end


            case "512": 
            {
              if(sBuf2.StartsWith("513")) {
                // The third argument is the index of the 512 this 513 belongs to, and it is at
                // least 0 because a 512 was just counted. Example: after the second 512, i512Count
                // is 2, so the 513 is tied to index 1.
                VDA4905_513 ds = new VDA4905_513(sBuf2, i513Count, i512Count-1);
                i513Count++;
                 alData.Add(ds);
                sLastDataSegment = "513";
              } else {
                iConversionStatus = 5;
                sConversionError = "Wrong follow up segement. Expected was 513 afterh 512. Found was:"+sBuf2;
              }

              break;
            }   // ------- case "512" end


            case "513": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else if(sBuf2.StartsWith("514")) {
                // The same parent-index rule applies to 514, 515, 517 and 518 records; the 511 and
                // 519 records get only their own index.
                VDA4905_514 ds = new VDA4905_514(sBuf2, i514Count, i512Count-1);
                i514Count++;
                alData.Add(ds);
                sLastDataSegment = "514";
              } else if(sBuf2.StartsWith("515")) {
                VDA4905_515 ds = new VDA4905_515(sBuf2, i515Count, i512Count-1);
                i515Count++;
                alData.Add(ds);
                sLastDataSegment = "515";
              } else if(sBuf2.StartsWith("517")) {
                VDA4905_517 ds = new VDA4905_517(sBuf2, i517Count, i512Count-1);
                i517Count++;
                alData.Add(ds);
                sLastDataSegment = "517";
              } else if(sBuf2.StartsWith("518")) {
                VDA4905_518 ds = new VDA4905_518(sBuf2, i518Count, i512Count-1);
                i518Count++;
                alData.Add(ds);
                sLastDataSegment = "518";
              } else if(sBuf2.StartsWith("519")) {
                // Accepting 519 moves to the final state. Because the envelope check required the
                // last record to be a 519, parsing normally ends here.
                VDA4905_519 ds = new VDA4905_519(sBuf2, i519Count);
                i519Count++;
                alData.Add(ds);
                sLastDataSegment = "519";
              } else {
                iConversionStatus = 6;
                  sConversionError = "Wrong follow up segement. Expected was  512, 514, 515, 516, 518 or 519 after 513. Found was:"+sBuf2;
              }
              break;
            }   // ------- case "513" end


            // A 514 continuation record may be followed by another 514, so several can extend the
            // same position.
            case "514": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else if(sBuf2.StartsWith("514")) {
                VDA4905_514 ds = new VDA4905_514(sBuf2, i514Count, i512Count-1);
                i514Count++;
                alData.Add(ds);
                sLastDataSegment = "514";
              } else if(sBuf2.StartsWith("515")) {
                VDA4905_515 ds = new VDA4905_515(sBuf2, i515Count, i512Count-1);
                i515Count++;
                alData.Add(ds);
                sLastDataSegment = "515";
              } else if(sBuf2.StartsWith("517")) {
                VDA4905_517 ds = new VDA4905_517(sBuf2, i517Count, i512Count-1);
                i517Count++;
                alData.Add(ds);
                sLastDataSegment = "517";
              } else if(sBuf2.StartsWith("518")) {
                VDA4905_518 ds = new VDA4905_518(sBuf2, i518Count, i512Count-1);
                i518Count++;
                alData.Add(ds);
                sLastDataSegment = "518";
              } else if(sBuf2.StartsWith("519")) {
                VDA4905_519 ds = new VDA4905_519(sBuf2, i519Count);
                i519Count++;
                alData.Add(ds);
                sLastDataSegment = "519";
              } else {
                iConversionStatus = 7;
                sConversionError = "Wrong follow up segement. Expected was 512, 514, 515, 516, 518 or 519 after 514. Found was:"+sBuf2;
              }
              break;
            }    // ------- case "514" end

            // After a 515, neither a 513, a 514 nor another 515 is accepted.
            case "515": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else if(sBuf2.StartsWith("517")) {
                VDA4905_517 ds = new VDA4905_517(sBuf2, i517Count, i512Count-1);
                i517Count++;
                alData.Add(ds);
                sLastDataSegment = "517";
              } else if(sBuf2.StartsWith("518")) {
                VDA4905_518 ds = new VDA4905_518(sBuf2, i518Count, i512Count-1);
                i518Count++;
                alData.Add(ds);
                sLastDataSegment = "518";
              } else if(sBuf2.StartsWith("519")) {
                VDA4905_519 ds = new VDA4905_519(sBuf2, i519Count);
                i519Count++;
                alData.Add(ds);
                sLastDataSegment = "519";
              } else {
                iConversionStatus = 8;
                sConversionError = "Wrong follow up segement. Expected was 512, 516, 518 or 519 after 515. Found was:"+sBuf2;
              }
              break;
            }   // ------- case "515" end

            // After a 517, another 517 is not accepted; a 518 text record, a new 512 position or
            // the closing 519 may follow.
            case "517": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else if(sBuf2.StartsWith("518")) {
                VDA4905_518 ds = new VDA4905_518(sBuf2, i518Count, i512Count-1);
                i518Count++;
                alData.Add(ds);
                sLastDataSegment = "518";
              } else if(sBuf2.StartsWith("519")) {
                VDA4905_519 ds = new VDA4905_519(sBuf2, i519Count);
                i519Count++;
                alData.Add(ds);
                sLastDataSegment = "519";
              } else {
                iConversionStatus = 9;
                sConversionError = "Wrong follow up segement. Expected was 512, 518 or 519 after 518. Found was:"+sBuf2;
              }
              break;
            }   // ------- case "517" end


            // A 518 may repeat, giving several text rows for one position.
            case "518": 
            {
              if(sBuf2.StartsWith("512")) {
                VDA4905_512 ds = new VDA4905_512(sBuf2, i512Count);
                i512Count++;
                alData.Add(ds);
                sLastDataSegment = "512";
              } else if(sBuf2.StartsWith("518")) {
                VDA4905_518 ds = new VDA4905_518(sBuf2, i518Count, i512Count-1);
                i518Count++;
                alData.Add(ds);
                sLastDataSegment = "518";
              } else if(sBuf2.StartsWith("519")) {
                VDA4905_519 ds = new VDA4905_519(sBuf2, i519Count);
                i519Count++;
                alData.Add(ds);
                sLastDataSegment = "519";
              } else {
                iConversionStatus = 9;
                sConversionError = "Wrong follow up segement. Expected was 512, 518 or 519 after 518. Found was:"+sBuf2;
              }
              break;
            }   // ------- case "518" end

            // Any record after an accepted 519 is rejected, since the envelope check requires the
            // message to end with one.
            case "519": 
            {
              iConversionStatus = 10;
              sConversionError = "Wrong follow up segement. Expected was no segment after 519. Found was:"+sBuf2;
              break;
            }   // ------- case "519" end

          }
        }
      } else {
        // Also reached for an empty message or one shorter than 128 characters, because alElements
        // is then empty.
        iConversionStatus = 2;
        sConversionError = "Message does not start with \"511 Element\" oder ends with \"519 Element\" ! ->"+sVdaMessage;
      }

      // Grouping and the HTML body run only when no check failed; otherwise sHtml keeps only its
      // opening and closing tags.
      if(iConversionStatus == 0 ) {

      // Collects the records of one call-off position: the 511 header, one 512 and the records
      // that follow it.
      ArrayList alSingleOrder = new ArrayList();
      // Counts flushed groups, so a separator is written before every group except the first.
      int iSegCnt = 0;
      bool b512Started = false;
      VDA4905_511 ko = null;
      for (int i = 0; i < alData.Count; i++) {
          // The 511 header is kept in ko so that each new group can be seeded with it.
          if (alData[i] is VDA4905_511) {
              ko = (VDA4905_511)alData[i];
              alSingleOrder.Add(ko);
          }
          // Until the first 512 is seen, only 511 and 512 records go into the list.
          if (!b512Started) {
              if (alData[i] is VDA4905_512) {
                  b512Started = true;
                  alSingleOrder.Add(alData[i]);
              }
          } else {
              // A 512 or the closing 519 ends the current group. The collected records are
              // rendered, then a fresh list starts with the header and, for a 512, the new
              // position record. The 519 itself is never added. Example: 511, 512, 513, 512, 513,
              // 514, 519 gives two add512Item calls, with [511, 512, 513] and [511, 512, 513,
              // 514].
              if (alData[i] is VDA4905_512 || alData[i] is VDA4905_519) {
                  if (iConversionStatus == 0) {
                      if (iSegCnt > 0) {
                          sHtml += "</TR></TABLE><BR><HR><BR><TABLE BORDER=\"1\" WIDTH=\"100%\"><TR>";
                      }
                      add512Item(alSingleOrder);
                      iSegCnt += 1;
                      alSingleOrder = new ArrayList();
                      alSingleOrder.Add(ko);
                      if (alData[i] is VDA4905_512) {
                          alSingleOrder.Add(alData[i]);
                      }
                  }
              } else {
                  // 513, 514, 515, 517 and 518 records join the current group.
                  alSingleOrder.Add(alData[i]);
              }
          }
      }
      }
    // Runs whether or not conversion succeeded, so the outer table and document are always closed.
    sHtml += "</TR></TABLE></BODY></HTML>";
    }

    /// <summary>
    /// Appends the HTML block for one call-off position. Index 0 of the 511, 512 and 513 lists is
    /// read without a count check, and the parser's grammar puts one of each into every group the
    /// constructor passes in.
    /// </summary>
    private void add512Item(ArrayList alSingleOrder)
    {
      // Each position starts by reading call-off dates as ordinary dates until a 555555 marker is
      // seen.
      bAllRemainingFieldsArePeriodicCallOffFields = false;
      ArrayList alm511 = new ArrayList(); // Nachrichtenkopf
      ArrayList alm512 = new ArrayList(); // Positionsdaten des Lieferabrufs
      ArrayList alm513 = new ArrayList(); // Mengen und Terminangaben
      ArrayList alm514 = new ArrayList(); // Fortsetzsatz Mengen und Terminangaben
      ArrayList alm515 = new ArrayList(); // Ressourcenplanung
      ArrayList alm517 = new ArrayList(); // Packanleitung
      ArrayList alm518 = new ArrayList(); // Textangaben

      // Sorts the group's records by type while keeping their order within each type, so 514, 517
      // and 518 rows come out in message order.
      for (int i = 0; i < alSingleOrder.Count; i++)
      {
          if (alSingleOrder[i] is VDA4905_511)
          {
              alm511.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_512)
          {
              alm512.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_513)
          {
              alm513.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_514)
          {
              alm514.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_515)
          {
              alm515.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_517)
          {
              alm517.Add(alSingleOrder[i]);
          }
          if (alSingleOrder[i] is VDA4905_518)
          {
              alm518.Add(alSingleOrder[i]);
          }
      }

      // ------------ KOPFSEGMENT fuer diesen Lieferabruf  -------------------
      ////////////////// LIEFERABRUF=VDA4905 /////////////////////////////////

      sHtml += "<TD COLSPAN=\"6\" WIDTH=\"100%\" ALIGN=\"CENTER\" BGCOLOR=\"#ffffc9\"><B>L I E F E R A B R U F</B><BR></TD></TR><TR>";
      // The header row values all come from the single 511 record, with dates shown as
      // day.month.year.
      sHtml += "<TD WIDTH=\"20%\"><B>KUNDE</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).sCustomerNumber) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"><B>LIEFERANT</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).sSupplierNumber) + "</TD>";
      sHtml += "<TD WIDTH=\"15%\"><B>Übertragungsnr. alt</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).iTransmissionNumberOld.ToString()) + "</TD>";
      sHtml += "<TD WIDTH=\"15%\"><B>Übertragungsnr. neu</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).iTransmissionNumberNew.ToString()) + "</TD>";
      sHtml += "<TD WIDTH=\"15%\"><B>Übertragungsdatum</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).dtTransmissionDate.ToString("dd.MM.yyyy")) + "</TD>";
      sHtml += "<TD WIDTH=\"15%\"><B>Datum Nullstellung</B><BR>" + Tools.getHtml(((VDA4905_511)alm511[0]).dtDateZeroSetting.ToString("dd.MM.yyyy")) + "</TD>";

      sHtml += "</TR>";

      sHtml += "<TR>";
      // The new call-off number and date sit left of the "ersetzt" cell and the old ones to its
      // right, so the row reads as new replacing old.
      sHtml += "<TD WIDTH=\"20%\"><B>Lieferabruf</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sDeliveryCallOffNumberNew) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"><B>vom</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).dtDeliveryCallOffDateNew.ToString("dd.MM.yyyy")) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\" HALIGN=\"CENTER\" VALIGN=\"CENTER\" ALIGN=\"CENTER\"><B>ersetzt</B></TD>";
      sHtml += "<TD WIDTH=\"20%\"><B>Lieferabruf</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sDeliveryCallOffNumberOld) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"><B>vom</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).dtDeliveryCallOffDateOld.ToString("dd.MM.yyyy")) + "</TD>";


      sHtml += "</TR>";

      sHtml += "<TR>";
      sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Werk</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sCustomerPlantCode) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Abladestelle</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sUnloadingPoint) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Lager</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sStockLocations) + "</TD>";
      // The requirement code is turned into text by Tools.requirementKey2Text before Tools.getHtml
      // is applied. The delivery frequency below goes through Tools.interval2Text the same way.
      sHtml += "<TD WIDTH=\"20%\"  ><B>Verwendungsschlüssel</B><BR>" + Tools.getHtml(Tools.requirementKey2Text( ((VDA4905_512)alm512[0]).sRequirementCode)) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Kontierungsschlüssel</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sAccountKey) + "</TD>";


      sHtml += "</TR>";

      sHtml += "<TR>";
      sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Bestellnummer</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sOrderNumber) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Zeichen Kunde</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sCustomerClerk) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Anlieferintervall</B><BR>" + Tools.getHtml(Tools.interval2Text(((VDA4905_512)alm512[0]).sDeliveryFrequency)) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Fertigungsfreigabe</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sManufacturingRelease) + "</TD>";
      sHtml += "<TD WIDTH=\"20%\"  ><B>Materialfreigabe</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sMaterialRelease) + "</TD>";


      sHtml += "</TR>";

      // With a 515 record, the part number row also shows the completing article code, followed by
      // two rows of release windows and planning data. Only the first 515 is read, and the grammar
      // allows one per position.
      if (alm515.Count > 0)
      {
          sHtml += "<TR>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Sachnummer Kunde</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sPartnumberCustomer) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Sachnummer Lieferant</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sPartnumberSupplier) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Ergänzende Sachnummer</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).sCompletingArticlecode) + "</TD>";

          sHtml += "</TR>";

          sHtml += "<TR>";
          sHtml += "<TD WIDTH=\"50%\"  COLSPAN=\"3\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"3\" ALIGN=\"CENTER\"><B>Fertigungsfreigabe</B><BR></TD></TR><TR><TD WIDTH=\"33%\"><B>Anfang</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).dtManufacturingReleaseStartingDate.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>Ende</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).dtManufacturingReleaseFinalDate.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).iManufacturingReleaseCumulatedRequirements.ToString()) + "</TD></TR></TABLE></TD>";
          sHtml += "<TD WIDTH=\"50%\"  COLSPAN=\"3\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"3\" ALIGN=\"CENTER\"><B>Materialfreigabe</B><BR></TD></TR><TR><TD WIDTH=\"33%\"><B>Anfang</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).dtMaterialReleaseStartingDate.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>Ende</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).dtMaterialReleaseFinalDate.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).iMaterialReleaseCumulatedRequirements.ToString()) + "</TD></TR></TABLE></TD>";
          sHtml += "</TR>";

          sHtml += "<TR>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"1\"><B>Datum Planungshorizont</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).dtDatePlanningHorizon.ToString("dd.MM.yyyy")) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"1\"><B>Verbrauchsstelle</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).sPointofConsumption) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"1\"><B>Zwischenlieferant</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).sIntermediateSupplier) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"1\"><B>Fortschritt Nullstellung</B><BR>" + Tools.getHtml(((VDA4905_515)alm515[0]).iCumulativeFigureAchievedAtZeroPosition.ToString()) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\">&nbsp;</TD>";
          sHtml += "</TR>";
      }
      else
      {
          // Without a 515, the same part numbers are shown and the third cell is left blank,
          // keeping the row at six columns.
          sHtml += "<TR>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Sachnummer Kunde</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sPartnumberCustomer) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Sachnummer Lieferant</B><BR>" + Tools.getHtml(((VDA4905_512)alm512[0]).sPartnumberSupplier) + "</TD>";
          sHtml += "<TD WIDTH=\"20%\"  COLSPAN=\"2\"><B>Ergänzende Sachnummer</B><BR>&nbsp;</TD>";
          sHtml += "</TR>";
      }

          sHtml += "<TR>";
          // The last goods receipt and the cumulative receipt figure come from the group's 513,
          // and the grammar allows only one per position.
          sHtml += "<TD WIDTH=\"66%\"  COLSPAN=\"4\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"4\" ALIGN=\"CENTER\"><B>Letzter Wareneingang</B><BR></TD></TR><TR><TD WIDTH=\"33%\"><B>Erfassungsdatum</B><BR>" + Tools.getHtml(((VDA4905_513)alm513[0]).dtDateOfLastRecordedReceipt.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>LS-Nummer</B><BR>" + Tools.getHtml(((VDA4905_513)alm513[0]).sLastRecordedDeliverynoteNumber) + "</TD><TD WIDTH=\"33%\"><B>LS-Datum</B><BR>" + Tools.getHtml(((VDA4905_513)alm513[0]).dtLastRecordedDeliverynoteDate.ToString("dd.MM.yyyy")) + "</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>" + Tools.getHtml(((VDA4905_513)alm513[0]).dLastRecordedQuantity.ToString()) + "</TD></TR></TABLE></TD>";
          sHtml += "<TD WIDTH=\"20%\" COLSPAN=\"2\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"2\" ALIGN=\"CENTER\"><B>Eingangsfortschrittszahl</B><BR></TD></TR><TR><TD WIDTH=\"100%\"><BR>&nbsp;" + Tools.getHtml(((VDA4905_513)alm513[0]).iCumulativeFigureReceipt.ToString()) + "</TD></TR></TABLE></TD></TR>";

      sHtml += "</TR>";

      // Opens a nested table for the call-off schedule. createPosition adds one row per filled
      // position, and the table is closed after all 514 records.
      sHtml += "<TR><TD WIDTH=\"20%\" COLSPAN=\"3\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"3\" ALIGN=\"CENTER\"><B>Abrufdaten</B><BR></TD></TR><TR><TD WIDTH=\"45%\"><B>Datum</B><BR></TD><TD WIDTH=\"45%\"><B>Menge</B><BR></TD><TD WIDTH=\"45%\"><B>Einh.</B><BR></TD></TR>";

      // The 513 carries positions 1 to 5. The flag is passed by reference, so a 555555 marker in
      // any position changes how all later positions of this group are read, including those in
      // 514 records. All rows use the unit of measure from the 512.
      sHtml += createPosition(((VDA4905_513)alm513[0]).sCallOffDate1 , ((VDA4905_513)alm513[0]).iCallOffQuantity1 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
      sHtml += createPosition(((VDA4905_513)alm513[0]).sCallOffDate2 , ((VDA4905_513)alm513[0]).iCallOffQuantity2 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
      sHtml += createPosition(((VDA4905_513)alm513[0]).sCallOffDate3 , ((VDA4905_513)alm513[0]).iCallOffQuantity3 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
      sHtml += createPosition(((VDA4905_513)alm513[0]).sCallOffDate4 , ((VDA4905_513)alm513[0]).iCallOffQuantity4 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
      sHtml += createPosition(((VDA4905_513)alm513[0]).sCallOffDate5 , ((VDA4905_513)alm513[0]).iCallOffQuantity5 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);

      // fortsatz saetze 514
      for(int i=0; i<alm514.Count; i++) {
        // Each 514 continuation record carries eight more positions, in fields numbered 6 to 13.
        // Example: with two 514 records the schedule can list up to 5 + 8 + 8 = 21 rows.
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate6 , ((VDA4905_514)alm514[i]).iCallOffQuantity6 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate7 , ((VDA4905_514)alm514[i]).iCallOffQuantity7 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate8 , ((VDA4905_514)alm514[i]).iCallOffQuantity8 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate9 , ((VDA4905_514)alm514[i]).iCallOffQuantity9 , ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate10, ((VDA4905_514)alm514[i]).iCallOffQuantity10, ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate11, ((VDA4905_514)alm514[i]).iCallOffQuantity11, ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate12, ((VDA4905_514)alm514[i]).iCallOffQuantity12, ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
        sHtml += createPosition(((VDA4905_514)alm514[i]).sCallOffDate13, ((VDA4905_514)alm514[i]).iCallOffQuantity13, ((VDA4905_512)alm512[0]).sUnitOfMeasure, ref bAllRemainingFieldsArePeriodicCallOffFields);
      }

      // Closes the schedule table together with its enclosing cell and row.
      sHtml += "</TABLE ></TD></TR>";

      // Packaging rows are written only when the group has 517 records, with one table row per 517
      // record.
      if (alm517.Count > 0)
      {
          sHtml += "<TR>";
          sHtml += "<TR><TD WIDTH=\"100%\" COLSPAN=\"6\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"3\" ALIGN=\"CENTER\"><B>Packanleitung</B><BR></TD></TR>";
          sHtml += "<TR><TD WIDTH=\"33%\"><B>Packmittel Kunde</B><BR></TD><TD WIDTH=\"33%\"><B>Packmittel Lieferant</B><BR></TD><TD WIDTH=\"33%\"><B>Füllmenge</B><BR></TD></TR>";
          for (int i = 0; i < alm517.Count; i++)
          {
              // The fill quantity is an int turned into text, and both package type codes are
              // shown as delivered.
              sHtml += "<TR><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_517)alm517[i]).sPackageTypeCustomer) + "</TD><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_517)alm517[i]).sPackageTypeSupplier) + "</TD><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_517)alm517[i]).iFillQty.ToString()) + "</TD></TR>";
          }
          sHtml += "</TABLE></TD></TR>";
          sHtml += "</TR>";
      }

      // The text block appears only for groups with 518 records, with one row of three text fields
      // per 518 in message order.
      if (alm518.Count > 0)
      {
          sHtml += "<TR>";
          sHtml += "<TR><TD WIDTH=\"100%\" COLSPAN=\"6\"><TABLE BORDER=\"2\" WIDTH=\"100%\"><TR><TD COLSPAN=\"3\" ALIGN=\"CENTER\"><B>Textangaben</B><BR></TD></TR>";
          sHtml += "<TR><TD WIDTH=\"33%\"><B>Text 1</B><BR></TD><TD WIDTH=\"33%\"><B>Text 2</B><BR></TD><TD WIDTH=\"33%\"><B>Text 3</B><BR></TD></TR>";
          for (int i = 0; i < alm518.Count; i++)
          {
              sHtml += "<TR><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_518)alm518[i]).sTxt1) + "</TD><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_518)alm518[i]).sTxt2) + "</TD><TD WIDTH=\"33%\">" + Tools.getHtml(((VDA4905_518)alm518[i]).sTxt3) + "</TD></TR>";
          }
          sHtml += "</TABLE></TD></TR>";
          sHtml += "</TR>";
      }
    }


    /// <summary>
    /// Returns one schedule row for a call-off date and quantity, or an empty string when the
    /// position is skipped. The ref flag is both read and written: once a call sets it, every later
    /// call in the same group takes the periodic branch.
    /// </summary>
    private String createPosition(String sCallOffDate, int qty, String stockUnit, ref  bool remainingFieldsArePeriodicCallOffFields) {
      String sDate="";
      // An all-zero or blank date means an unused position, so no row is produced whatever the
      // quantity.
      if(sCallOffDate.Equals("000000") || sCallOffDate.Trim().Equals("")) {
        return "";
      }
      // The marker values listed here are checked before the value is read as a date.
      if(!remainingFieldsArePeriodicCallOffFields) {
        if(sCallOffDate.Equals("222222"))  {
           sDate = "Kein Bedarf";            
        } else if(sCallOffDate.Equals("333333"))  {
           sDate = "Rückstand";            
        } else if(sCallOffDate.Equals("444444"))  {
           sDate = "Sofortbedarf";            
        } else if(sCallOffDate.Equals("555555"))  {
           // The marker row itself is not shown; its only effect is switching later positions to
           // the periodic reading. Example: for "555555" followed by a period value, the first
           // call returns "" and the second is read by the periodic branch below.
           remainingFieldsArePeriodicCallOffFields = true;
           return "";            
        } else if(sCallOffDate.Equals("999999"))  {
           sDate = "Rest";            
        } else {
          // Any other value is read as yymmdd and rearranged to dd.mm.yy. A non-blank value
          // shorter than six characters makes Substring throw ArgumentOutOfRangeException here and
          // in the periodic branch.
          sDate=sCallOffDate.Substring(4,2)+"."+sCallOffDate.Substring(2,2)+"."+sCallOffDate.Substring(0,2);
        }
        
      } else {
        //  mehreren Regelabrufe (Dauerabrufe)
        if(sCallOffDate.Equals("999999"))  {
           // After the switch, 999999 is still "Rest", but the other marker values are no longer
           // recognised and are read as periods.
           sDate = "Rest";            
        } else if(sCallOffDate.Substring(2,2).Equals("00"))  {
           // A middle pair of 00 means a single week, so yy00ww becomes "Woche ww/yy". This is
           // tested first, so a value whose middle and last pairs are both 00 is shown as week 00.
           sDate = "Woche "+sCallOffDate.Substring(4,2)+"/"+sCallOffDate.Substring(0,2);            
        } else if(sCallOffDate.Substring(4,2).Equals("00"))  {
           // A last pair of 00 means a month, so yymm00 becomes "Monat mm/yy".
           sDate = "Monat "+sCallOffDate.Substring(2,2)+"/"+sCallOffDate.Substring(0,2);            
        } else {
           // Otherwise the value is a week range within one year, so yyaabb becomes "Woche aa/yy
           // bis bb/yy".
           sDate = "Woche "+sCallOffDate.Substring(2,2)+"/"+sCallOffDate.Substring(0,2)+" bis "+sCallOffDate.Substring(4,2)+"/"+sCallOffDate.Substring(0,2);            
        }
      }
      // The date label and the int quantity go into the row as they are; only the unit is passed
      // through Tools.getHtml.
      return "<TR><TD>"+sDate+"</TD><TD>"+qty+"</TD><TD>"+Tools.getHtml(stockUnit)+"</TD></TR>";
    }

  }
}
