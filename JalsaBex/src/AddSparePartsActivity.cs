/*
 * Lets a user look up a spare part by typed or scanned code and add it, with quantity and price,
 * to the current task through the API. OnCreate wires the search field and buttons only when
 * DataManager.TaskId is positive; otherwise the activity closes. Losing focus, reaching 13
 * characters, or inserting a burst of text all lead into ItemSearch. ItemSearch fills the part
 * fields and stores the found item in DataManager.Item. AddSparePartBtn_Click then reads those
 * fields back and uses DataManager.Item only if its part number still matches the field.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JalsaBex.AppCode;
using Android.Preferences;
using Android.Content;
using MiteBex;
using Android.Graphics;
using MiteBex.Model;
using Android.Net;
using Newtonsoft.Json;
using Android.Views.InputMethods;

namespace JalsaBex
{
    [Activity(Label = "AddSparePartsActivity")]
    public class AddSparePartsActivity : BaseActivity
    {

        protected override void OnResume()
        {
            base.OnResume();
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.AddSparePartLayout);

            InitToolbar();

            // Cleared so that a part looked up on an earlier visit can't supply reseller and
            // supplier ids to an add made here.
            DataManager.Item = null;

            // DataManager.Task and its Job are read below without a null check, so a positive
            // TaskId is taken to mean that a task with a job is loaded.
            if (DataManager.TaskId > 0)
            {
                var txtProduct = FindViewById<TextView>(Resource.Id.txtProductName);
                txtProduct.Text = DataManager.Task.Job.ProductDescription;

                var txtChassisNo = FindViewById<TextView>(Resource.Id.txtChassisNo);
                txtChassisNo.Text = DataManager.Task.Job.ProductChassisNo;

                var btnAdd = FindViewById<Button>(Resource.Id.btnAdd);
                btnAdd.Click += AddSparePartBtn_Click;
                var btnClose = FindViewById<Button>(Resource.Id.btnClose);
                btnClose.Click += CloseSparePartBtn_Click;

                var editText = FindViewById<EditText>(Resource.Id.sokEditText);
                editText.TextChanged += searchEditText_TextChanged;
                editText.FocusChange += SearchEditText_FocusChange;
                editText.KeyPress += editText_KeyPressed;
            }
            else
            {
                Finish();
            }
        }

        private void SearchEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Leaving the search field runs a search on whatever it holds; ItemSearch does nothing
            // when the query is empty.
            if(!e.HasFocus)
            {
                ItemSearch();
            }
        }

        private void editText_KeyPressed(object sender, View.KeyEventArgs e)
        {
            var searchTxt = FindViewById<EditText>(Resource.Id.sokEditText);
            // Exactly 13 characters triggers a search and consumes the key. Any other length lets
            // the key through, so a 12-character entry keeps accepting normal typing.
            if (searchTxt.Text.Length == 13)
            {
                ItemSearch();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }
        private void searchEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            var searchTxt = FindViewById<EditText>(Resource.Id.sokEditText);
            // When more than four characters are inserted in one change, as with a paste or a fast
            // input burst, the field is set to the text from the insertion point to the end. That
            // text is searched, then the field is emptied for the next entry. For example, 'ABC'
            // followed by a 10-character insert at Start 3 searches just those 10 characters.
            if (e.AfterCount - e.BeforeCount > 4)
            {
                searchTxt.Text = e.Text.ToString().Substring(e.Start);
                ItemSearch();

                searchTxt.Text = "";
                searchTxt.RequestFocus();
            }
            else if (e.Text != null && e.Text.Count() == 13)
            {
                ItemSearch();

                searchTxt.Text = "";
                searchTxt.RequestFocus();
            }
        }

        private void ItemSearch()
        {
            try
            {
                // Hides the soft keyboard before searching; any failure here is ignored so that
                // the search still runs.
                if (CurrentFocus != null)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(
                        Android.Content.Context.InputMethodService
                    );


                    inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
            }
            catch { }


            var searchTxt = FindViewById<EditText>(Resource.Id.sokEditText);
            // Newlines are stripped from the query. If the query is empty after that, all fields
            // stay unchanged and DataManager.Item is not touched.
            string query = searchTxt.Text.Replace("\n", "");
            if (!String.IsNullOrEmpty(query))
            {
                // This is a blocking API lookup on the calling thread. Its result, null included,
                // replaces DataManager.Item, which the add handler checks later.
                var item = QuavizaApi.Instance.GetItemFromSearch(DataManager.Token, DataManager.TaskId, query, DataManager.Employee.ResellerId);
                DataManager.Item = item;

                var txtPartNo = FindViewById<EditText>(Resource.Id.partNoEditText);
                var txtDescription = FindViewById<EditText>(Resource.Id.descriptionEditText);
                var txtQty = FindViewById<EditText>(Resource.Id.qtyEditText);
                var txtPrice = FindViewById<EditText>(Resource.Id.priceEditText);
                var txtStock = FindViewById<TextView>(Resource.Id.stockTvw);

                if (item != null)
                {
                    int qty = 0;
                    int.TryParse(txtQty.Text, out qty);
                    // Searching the same part again raises the quantity by one, so a part whose
                    // field shows 2 becomes 3. A different part restarts at 1, and a result of
                    // zero or less, such as from -5 or unparsable text, is lifted to 1.
                    if (txtPartNo.Text == item.PartNo)
                    {
                        qty++;
                    }
                    else
                    {
                        qty = 1;
                    }

                    if (qty <= 0)
                    {
                        qty = 1;
                    }

                    txtDescription.Text = item.Name;
                    txtQty.Text = qty.ToString();
                    // Formats the price with grouping and two decimals, e.g. 1234.5 as 1,234.50 in
                    // an English culture. Values below 1 lose the leading zero, so 0.5 shows as
                    // .50.
                    txtPrice.Text = item.Price.ToString("#,###.00");
                    txtPartNo.Text = item.PartNo;

                    // The stock line is shown when at least one of the three counts is known. Each
                    // placeholder in the stock string resource is replaced by its count, or by
                    // nothing when that count is null.
                    if (item.StockQuantity != null || item.ReservedQuantity != null || item.AvailableQuantity != null)
                    {
                        txtStock.Text = this.Resources.GetString(Resource.String.stock).Replace("{StockQuantity}", item.StockQuantity != null ? item.StockQuantity.Value.ToString() : "").Replace("{ReservedQuantity}", item.ReservedQuantity != null ? item.ReservedQuantity.Value.ToString() : "").Replace("{AvailableQuantity}", item.AvailableQuantity != null ? item.AvailableQuantity.Value.ToString() : "");
                        txtStock.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        txtStock.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // An unknown part still fills the form so it can be added by hand, with the
                    // query as part number, quantity 1 and price 0.
                    txtDescription.Text = "Ukendt";
                    txtQty.Text = "1";
                    txtPrice.Text = "0";
                    txtPartNo.Text = query;
                    txtStock.Visibility = ViewStates.Gone;
                }
                
            }
        }

        private void CloseSparePartBtn_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void AddSparePartBtn_Click(object sender, EventArgs e)
        {
            var txtPartNo = FindViewById<EditText>(Resource.Id.partNoEditText);
            var txtDescription = FindViewById<EditText>(Resource.Id.descriptionEditText);
            var txtQty = FindViewById<EditText>(Resource.Id.qtyEditText);
            var txtPrice = FindViewById<EditText>(Resource.Id.priceEditText);
            var txtQrCode = FindViewById<EditText>(Resource.Id.sokEditText);

            // A quantity that can't be parsed, such as an empty field, counts as 1.
            decimal qty = 1;
            decimal price = 0.0M;
            if (!decimal.TryParse(txtQty.Text, out qty))
                qty = 1;
            // An unparsable price leaves price at 0, since TryParse sets its output to zero on
            // failure. Parsing uses the current culture, the same one ItemSearch used to format
            // the grouped price.
            decimal.TryParse(txtPrice.Text, out price);

            // Every added part is sent with status Confirmed and tied to the current task, its job
            // and the signed-in employee.
            var item = new MiteBex.Model.TaskItem
            {
                TaskId = DataManager.Task.Id,
                JobId = DataManager.Task.Job.Id,
                Description = txtDescription.Text,
                PartNo = txtPartNo.Text,
                Quantity = qty,
                Price = price,
                EmployeeId = DataManager.Employee.Id,
                Status = SparePartStatus.Confirmed,
            };

            // Reseller and supplier ids come only from the last looked-up item, and only while the
            // part number field still equals its PartNo. Editing the number by hand drops them.
            if (DataManager.Item != null && item.PartNo == DataManager.Item.PartNo)
            {
                item.ResellerId = DataManager.Item.ResellerId;
                item.SupplierId = DataManager.Item.SupplierId;
            }

            // On success the form and the search field are cleared for the next part; on failure
            // they are kept so the user can try again.
            if (QuavizaApi.Instance.AddItem(DataManager.Token, item))
            {
                txtPartNo.Text = "";
                txtDescription.Text = "";
                txtQty.Text = "";
                txtPrice.Text = "";
                txtQrCode.Text = "";

                Toast.MakeText(this, Resource.String.addItemsSuccess, ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(this, Resource.String.addItemsFailed, ToastLength.Long).Show();
            }
        }
    }
}
