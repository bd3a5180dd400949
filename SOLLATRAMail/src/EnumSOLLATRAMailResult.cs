// EnumSOLLATRAMailResult: the mail library's result type DSS.Mail.EnumDSSMailResult under its SOLLATRA name.
global using EnumSOLLATRAMailResult = DSS.Mail.EnumDSSMailResult;
