/*
 * Fills the category combo box with code-and-label items and builds a table that maps each of
 * those numeric codes to a service path. Both take the same 28 codes, so a code picked from the
 * combo has a matching path in serviceNamesByCategory. Most paths are literal slash-separated
 * strings, but a few come from GetLookupValue, as do all of the combo labels.
 */
using System;
using System.Windows.Forms;
using Collections2;
using HtmlAgilityPack;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each call appends to categoryCombo.Items, so calling it a second time would list every
        /// category twice; it is meant to run once while the form is set up.
        /// </summary>
        private void InitializeCategories()
        {
            // The combo lists items in the order they are added, not in numeric order. For
            // example, 401 comes right after 301, and 99997 sits between 111 and 201.
            categoryCombo.Items.Add(new AppSettings(301, GetLookupValue(21498)));
            categoryCombo.Items.Add(new AppSettings(401, GetLookupValue(21522)));
            categoryCombo.Items.Add(new AppSettings(302, GetLookupValue(21546)));
            categoryCombo.Items.Add(new AppSettings(303, GetLookupValue(21580)));
            categoryCombo.Items.Add(new AppSettings(304, GetLookupValue(21614)));
            categoryCombo.Items.Add(new AppSettings(325, GetLookupValue(21654)));
            categoryCombo.Items.Add(new AppSettings(315, GetLookupValue(21698)));
            categoryCombo.Items.Add(new AppSettings(101, GetLookupValue(21736)));
            categoryCombo.Items.Add(new AppSettings(102, GetLookupValue(21768)));
            categoryCombo.Items.Add(new AppSettings(103, GetLookupValue(21804)));
            categoryCombo.Items.Add(new AppSettings(104, GetLookupValue(21836)));
            categoryCombo.Items.Add(new AppSettings(120, GetLookupValue(21860)));
            categoryCombo.Items.Add(new AppSettings(111, GetLookupValue(21906)));
            // Code 99997 is listed here among the 1xx codes in the combo, while its path entry is
            // grouped with the other 9999x codes further down.
            categoryCombo.Items.Add(new AppSettings(99997, GetLookupValue(21936)));
            categoryCombo.Items.Add(new AppSettings(201, GetLookupValue(21970)));
            categoryCombo.Items.Add(new AppSettings(202, GetLookupValue(22010)));
            categoryCombo.Items.Add(new AppSettings(203, GetLookupValue(22050)));
            categoryCombo.Items.Add(new AppSettings(204, GetLookupValue(22088)));
            categoryCombo.Items.Add(new AppSettings(220, GetLookupValue(22120)));
            categoryCombo.Items.Add(new AppSettings(328, GetLookupValue(22174)));
            categoryCombo.Items.Add(new AppSettings(99999, GetLookupValue(22198)));
            categoryCombo.Items.Add(new AppSettings(99998, GetLookupValue(22208)));
            categoryCombo.Items.Add(new AppSettings(406, GetLookupValue(22228)));
            categoryCombo.Items.Add(new AppSettings(605, GetLookupValue(22260)));
            categoryCombo.Items.Add(new AppSettings(403, GetLookupValue(22296)));
            categoryCombo.Items.Add(new AppSettings(606, GetLookupValue(22322)));
            categoryCombo.Items.Add(new AppSettings(8092, GetLookupValue(22352)));
            categoryCombo.Items.Add(new AppSettings(99996, GetLookupValue(22386)));

            // Transactions
            serviceNamesByCategory.Add(301, "Transaction/Save");
            // Codes 302 to 304 join 301 as the 3xx group, with 325, 328 and 315 following below.
            serviceNamesByCategory.Add(302, "Transaction/SaveMulti");
            serviceNamesByCategory.Add(303, "Transaction/Rollback");
            serviceNamesByCategory.Add(304, "Transaction/SaveAll");

            serviceNamesByCategory.Add(325, "Media/Upload");
            // The path for 328 comes from GetLookupValue rather than a literal, so its text is
            // only known at run time.
            serviceNamesByCategory.Add(328, GetLookupValue(22584));

            serviceNamesByCategory.Add(315, "Content");

            // Authentication
            serviceNamesByCategory.Add(101, "RemoteDevice/Register");
            serviceNamesByCategory.Add(102, "RemoteDevice/Activation");
            serviceNamesByCategory.Add(103, "RemoteDevice/Register/Anonymous");
            serviceNamesByCategory.Add(104, "RemoteDevice/Activation/Anonymous");
            serviceNamesByCategory.Add(120, "User/LogoutAll");
            serviceNamesByCategory.Add(111, "RemoteDevice/Users");

            // Application
            serviceNamesByCategory.Add(201, "Application/Login");
            serviceNamesByCategory.Add(202, "Application/Logout");
            serviceNamesByCategory.Add(203, "Application/Refresh");
            serviceNamesByCategory.Add(204, "Application/Error/Send");
            // As with 328, the path for code 220 is produced by GetLookupValue.
            serviceNamesByCategory.Add(220, GetLookupValue(23058));

            // The 4xx and 6xx codes are added to the table in a different order from the combo,
            // which shows 406, 605, 403 and 606 after the 9999x entries.
            serviceNamesByCategory.Add(401, "Print/LetterHead");
            serviceNamesByCategory.Add(406, "Print/GetEmail");
            serviceNamesByCategory.Add(605, "Report/Data");
            serviceNamesByCategory.Add(403, "Print/GetPDF");
            serviceNamesByCategory.Add(606, "Report/Result");

            // The 99996 to 99999 codes and 8092 form the last group, with 8092 again taking its
            // path from GetLookupValue.
            serviceNamesByCategory.Add(99999, "Debug/Trace");
            serviceNamesByCategory.Add(99998, "Debug/Exception");
            serviceNamesByCategory.Add(99997, "Debug/Echo");
            serviceNamesByCategory.Add(8092, GetLookupValue(23322));
            serviceNamesByCategory.Add(99996, "Debug/DateTime");
        }
    }
}
