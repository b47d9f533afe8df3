using System;

// Kayıt tipleri: hareket kayıtlarının alanları. VelnoVik de bu dosyayı derler.
public partial class GlbLibSrv
{
    public class ActTrans
    {
        public int ActId, DepotId, EmployeeId, ItemNo, Root, RootId, RootReceiptItemNo, TransType;
        public double Debit, Credit, CurrDebit, CurrCredit, CurrExc;
        public string CurrCode, Description, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class BankTrans
    {
        public int ActId, BankId, ItemNo, Root, RootId, RootReceiptItemNo, TransType;
        public double Debit, Credit, CurrDebit, CurrCredit, CurrExc;
        public string CurrCode, CurrCodeTrans, Description, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class CashTrans
    {
        public int ActId, BankId, CashId, ItemNo, Root, RootId, RootReceiptItemNo, TransType;
        public double Debit, Credit, CurrDebit, CurrCredit, CurrExc;
        public string CurrCode, CurrCodeTrans, Description, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class ExprevTrans
    {
        public int ActId, CashId, ExprevId, ItemNo, Root, RootId, RootReceiptItemNo, TransType;
        public double Debit, Credit, CurrDebit, CurrCredit, CurrExc;
        public string CurrCode, CurrCodeTrans, Description, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class StockTrans
    {
        public int ActId, DepotId, EmployeeId, ItemNo, Root, RootId, RootReceiptItemNo, StockId, StockLotsId, TransType;
        public double Debit, Credit, CurrExc, CurrPrice, CurrTotal, Price, QEntry, QExit, Total, Vat, VatTotal;
        public string CurrCode, Description, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class CSTrans
    {
        public int ActId, CashId, CSId, ItemNo, LastPos, Root, RootId, RootReceiptItemNo;
        public double Total, CurrTotal, CurrExc;
        public string CurrCode, CurrCodeTrans, RootReceiptNo;
        public DateTime TransDate, CurrDate;
    }

    public class Cheque
    {
        public int ActId, CashId, CSId, Cstype, DueDay, LastPos, Root, RootId, RootReceiptItemNo;
        public bool Selfendorse, Revrisk;
        public double Total, CurrTotal, CurrExc;
        public string BankCheckno, BankName, CSNo, CurrCode, CurrCodeTrans, RootReceiptNo;
        public DateTime TransDate, CurrDate, DueDate, DueopsDate;
    }

    // Fiş türleri (ROOT)
    public class RootList
    {
        public int SatisSiparis_103 = 103;
        public int SatinalmaSip_203 = 203;
        public int StokTransfer_304 = 304;
    }
}
