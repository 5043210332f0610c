/*
 * Runs one Windows Forms window that lets the user pick an image file, scans it for barcodes with
 * the SoftekBarcodeLib2 reader and lists each hit in a read-only text box. Main starts the message
 * loop on the form, and the constructor builds the controls through InitializeComponent. Those
 * assignments go through the control properties, so the property setters attach the click and
 * text-change handlers. Browse copies the chosen path into ImageFile, and Read calls ReadMAN,
 * which configures a new reader, scans the file or a Bitmap loaded from it, and writes every
 * result line through WriteResult. Close ends the application.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using SoftekBarcodeLib2;

namespace BarcodeReader;

public class Form1 : Form
{
    private IContainer components;

    /// <summary>
    /// Static and shared by every Form1 instance; each constructor adds a WeakReference to itself,
    /// so the list does not keep forms alive, and the lock guards concurrent adds.
    /// </summary>
    private static System.Collections.ArrayList __ENCList = new System.Collections.ArrayList();

    private Button _Button1;

    private Label _Label1;

    private RadioButton _RadioButton_MAN;

    private CheckBox _CheckBitmap;

    private TextBox _ImageFile;

    private Button _ImageBtn;

    private OpenFileDialog _OpenFileDialog1;

    private Button _ReadBarcode;

    private TextBox _Results;

    public Form1()
    {
        lock (__ENCList)
        {
            __ENCList.Add(new WeakReference(this));
        }

        InitializeComponent();
    }

    /// <summary>
    /// Windows Forms and the common file dialog need a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        Application.Run(new Form1());
    }

    /// <summary>
    /// Releases the components container only on an explicit Dispose rather than from a finalizer,
    /// then lets Form release its own handles and child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, then sets position, size, tab order and text between SuspendLayout
    /// and ResumeLayout so layout runs once at the end. Each assignment such as ImageBtn = new
    /// Button() goes through the property setter, which wires the event handler; writing to the
    /// backing field instead would leave the control without its handler.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        ImageFile = new TextBox();
        ImageBtn = new Button();
        OpenFileDialog1 = new OpenFileDialog();
        ReadBarcode = new Button();
        Results = new TextBox();
        Button1 = new Button();
        Label1 = new Label();
        RadioButton_MAN = new RadioButton();
        CheckBitmap = new CheckBox();
        SuspendLayout();
        //
        // ImageFile
        //
        ImageFile.Location = new Point(114, 9);
        ImageFile.Name = "ImageFile";
        ImageFile.ReadOnly = true;
        ImageFile.Size = new Size(344, 20);
        ImageFile.TabIndex = 0;
        //
        // ImageBtn
        //
        ImageBtn.Location = new Point(479, 7);
        ImageBtn.Name = "ImageBtn";
        ImageBtn.Size = new Size(102, 23);
        ImageBtn.TabIndex = 1;
        ImageBtn.Text = "Browse";
        //
        // OpenFileDialog1
        //
        OpenFileDialog1.DefaultExt = "tif";
        OpenFileDialog1.Filter = "Images (*.tif,*.bmp,*.jpg)|*.tif;*.jpg;*.tiff;*.bmp;*.jpeg";
        //
        // ReadBarcode
        //
        ReadBarcode.Location = new Point(479, 303);
        ReadBarcode.Name = "ReadBarcode";
        ReadBarcode.Size = new Size(102, 24);
        ReadBarcode.TabIndex = 2;
        ReadBarcode.Text = "Read";
        //
        // Results
        //
        Results.Location = new Point(12, 56);
        Results.Multiline = true;
        Results.Name = "Results";
        Results.ReadOnly = true;
        Results.ScrollBars = ScrollBars.Vertical;
        Results.Size = new Size(569, 211);
        Results.TabIndex = 3;
        //
        // Button1
        //
        Button1.Location = new Point(362, 303);
        Button1.Name = "Button1";
        Button1.Size = new Size(96, 23);
        Button1.TabIndex = 4;
        Button1.Text = "Close";
        Button1.UseVisualStyleBackColor = true;
        //
        // Label1
        //
        Label1.AutoSize = true;
        Label1.Location = new Point(12, 9);
        Label1.Name = "Label1";
        Label1.Size = new Size(23, 13);
        Label1.TabIndex = 5;
        Label1.Text = "File";
        //
        // RadioButton_MAN
        //
        RadioButton_MAN.AutoSize = true;
        RadioButton_MAN.Checked = true;
        RadioButton_MAN.Location = new Point(12, 306);
        RadioButton_MAN.Name = "RadioButton_MAN";
        RadioButton_MAN.Size = new Size(98, 17);
        RadioButton_MAN.TabIndex = 6;
        RadioButton_MAN.TabStop = true;
        RadioButton_MAN.Text = "Managed Class";
        RadioButton_MAN.UseVisualStyleBackColor = true;
        //
        // CheckBitmap
        //
        CheckBitmap.AutoSize = true;
        CheckBitmap.Location = new Point(12, 283);
        CheckBitmap.Name = "CheckBitmap";
        CheckBitmap.Size = new Size(389, 17);
        CheckBitmap.TabIndex = 9;
        CheckBitmap.Text = "Load page 1 of image into a Bitmap object and call ScanBarCodeFromBitmap";
        CheckBitmap.UseVisualStyleBackColor = true;
        //
        // Form1
        //
        AutoScaleBaseSize = new Size(5, 13);
        ClientSize = new Size(593, 338);
        Controls.Add(CheckBitmap);
        Controls.Add(RadioButton_MAN);
        Controls.Add(Label1);
        Controls.Add(Button1);
        Controls.Add(Results);
        Controls.Add(ImageFile);
        Controls.Add(ReadBarcode);
        Controls.Add(ImageBtn);
        Name = "Form1";
        Text = "Barcode Reader";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// The result of ShowDialog is not checked, so after Cancel the box still receives whatever
    /// FileName already held. ImageFile is read-only, so this handler is the only place its path
    /// gets set.
    /// </summary>
    private void ImageBtn_Click(object? eventSender, EventArgs eventArgs)
    {
        OpenFileDialog1!.ShowDialog();
        ImageFile!.Text = OpenFileDialog1.FileName;
    }

    /// <summary>
    /// A new reader is created on every click, so settings and results never carry over between
    /// reads.
    /// </summary>
    private void ReadMAN()
    {
        var Barcode1 = new SoftekBarcodeLib2.BarcodeReader();
        Barcode1.ReadCode128 = -1;
        Barcode1.ReadCode39 = -1;
        Barcode1.ReadCode25 = -1;
        Barcode1.ReadEAN13 = -1;
        Barcode1.ReadEAN8 = -1;
        Barcode1.ReadUPCA = -1;
        Barcode1.ReadUPCE = -1;
        Barcode1.ReadCodabar = 0;
        Barcode1.ReadPDF417 = -1;
        Barcode1.MultipleRead = -1;
        Barcode1.QuietZoneSize = 0;
        Barcode1.LineJump = 1;
        // 15 equals 1+2+4+8, the sum of the four direction codes that the results loop decodes.
        Barcode1.ScanDirection = 15;
        Barcode1.SkewTolerance = 0;
        Barcode1.ColorThreshold = 0; // use default value
        Barcode1.MinLength = 4;
        Barcode1.MaxLength = 99;
        Barcode1.MedianFilter = 0;
        int barcodeCount = 0, page, Counter;
        var file = ImageFile!.Text;

        // Cleared first so each read shows only its own output, since WriteResult only appends.
        Results!.Text = "";
        WriteResult("Using Managed Class Interface to read barcodes");
        Rectangle rect;
        System.Drawing.Bitmap img;
        // The Bitmap path disposes the image through the using block right after the scan; the
        // other path hands the path string straight to the reader.
        if (CheckBitmap!.Checked)
        {
            WriteResult("Loading image into a bitmap and calling ScanBarCodeFromBitmap");
            try
            {
                using (img = new System.Drawing.Bitmap(file))
                    barcodeCount = Barcode1.ScanBarCodeFromBitmap(img);
            }
            catch (ArgumentException)
            {
                // The Bitmap constructor throws ArgumentException for a path it cannot load;
                // mapping that to -1 makes it print as an error number like a reader failure.
                // Other exceptions are not caught here.
                barcodeCount = -1;
            }
        }
        else
        {
            barcodeCount = Barcode1.ScanBarCode(file);
        }

        // A negative count prints the error and then skips the loop, because Counter starts at 1.
        // Zero prints the not-found message, and only a positive count lists results.
        if (barcodeCount < 0)
            WriteResult("ScanBarCode returned error number " + Conversions.ToString(barcodeCount));
        if (barcodeCount == 0)
            WriteResult("Sorry - no barcodes were found in this image");
        // Results are indexed from 1 to barcodeCount inclusive; Counter advances at the bottom of
        // the body rather than in the for header.
        for (Counter = 1; Counter <= barcodeCount;)
        {
            WriteResult("");
            WriteResult("Barcode " + Conversions.ToString(Counter) + ":");
            WriteResult("Value = " + Barcode1.GetBarString(Counter));
            WriteResult("Type = " + Barcode1.GetBarStringType(Counter));
            var direction = Barcode1.GetBarStringDirection(Counter);
            // Any direction value other than 1, 2, 4 or 8 writes no Direction line for that
            // barcode.
            if (direction == 1)
                WriteResult("Direction = Left to Right");
            else if (direction == 2)
                WriteResult("Direction = Top to Bottom");
            else if (direction == 4)
                WriteResult("Direction = Right to Left");
            else if (direction == 8)
                WriteResult("Direction = Bottom to Top");
            page = Barcode1.GetBarStringPage(Counter);
            rect = Barcode1.GetBarStringRect(Counter);
            WriteResult("Page = " + Conversions.ToString(page));
            WriteResult("Top Left = (" + Conversions.ToString(rect.X) + "," + Conversions.ToString(rect.Y) + ")");
            // The rectangle holds the top-left corner plus a size, so the bottom-right corner is
            // (X+Width, Y+Height). For example, X=10, Y=20, Width=100 and Height=30 prints
            // (110,50).
            WriteResult("Bottom Right = (" + Conversions.ToString(rect.X + rect.Width) + "," + Conversions.ToString(rect.Y + rect.Height) + ")");
            Counter = Counter + 1;
        }

        // Forces a full garbage collection after every read, once the reader and any Bitmap are no
        // longer referenced.
        System.GC.Collect();
    }

    /// <summary>
    /// Always calls ReadMAN; the Managed Class radio button is never read.
    /// </summary>
    private void ReadBarcode_Click(object? eventSender, EventArgs eventArgs)
    {
        ReadMAN();
    }

    // writes a text string to Results and goes to a new line
    public void WriteResult(string Result)
    {
        // Appends to the existing text, so output accumulates until ReadMAN clears it at the start
        // of the next read.
        Results!.Text += Result + "\r\n";
    }

    private void Label2_Click(object? eventSender, EventArgs eventArgs)
    {
    }

    private void FilePath_TextChanged(object? eventSender, EventArgs eventArgs)
    {
    }

    private void Label3_Click(object? eventSender, EventArgs eventArgs)
    {
    }

    private void Result_TextChanged(object? eventSender, EventArgs eventArgs)
    {
    }

    private void Label1_Click(object? eventSender, EventArgs eventArgs)
    {
    }

    private void Panel2_Paint(object? eventSender, PaintEventArgs eventArgs)
    {
    }

    private void ResultFromPicture_TextChanged(object? eventSender, EventArgs eventArgs)
    {
    }

    private void Panel1_Paint(object? eventSender, PaintEventArgs eventArgs)
    {
    }

    private void OpenFileDialog1_FileOk(object? eventSender, System.ComponentModel.CancelEventArgs eventArgs)
    {
    }

    private void PictureBox1_Click(object? eventSender, EventArgs eventArgs)
    {
    }

    /// <summary>
    /// This pattern is shared by the handler-wired properties below. The synchronized setter
    /// detaches the handler from the old control, stores the new one and attaches the handler to
    /// it, so replacing a control never leaves a double subscription. Null is accepted on either
    /// side.
    /// </summary>
    internal virtual Button Button1
    {
        get
        {
            return _Button1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Button1 is not null)
            {
                _Button1.Click -= Button1_Click;
            }

            _Button1 = value;
            if (_Button1 is not null)
            {
                _Button1.Click += Button1_Click;
            }
        }
    }

    /// <summary>
    /// Ends the whole application through the Visual Basic runtime helper rather than closing only
    /// this form.
    /// </summary>
    private void Button1_Click(object? eventSender, EventArgs eventArgs)
    {
        ProjectData.EndApp();
    }

    /// <summary>
    /// Label1, RadioButton_MAN and CheckBitmap have no handlers, so their synchronized setters only
    /// store the value.
    /// </summary>
    internal virtual Label Label1
    {
        get
        {
            return _Label1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _Label1 = value;
        }
    }

    internal virtual RadioButton RadioButton_MAN
    {
        get
        {
            return _RadioButton_MAN;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _RadioButton_MAN = value;
        }
    }

    internal virtual CheckBox CheckBitmap
    {
        get
        {
            return _CheckBitmap;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _CheckBitmap = value;
        }
    }

    internal virtual TextBox ImageFile
    {
        get
        {
            return _ImageFile;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_ImageFile is not null)
            {
                _ImageFile.TextChanged -= FilePath_TextChanged;
            }

            _ImageFile = value;
            if (_ImageFile is not null)
            {
                _ImageFile.TextChanged += FilePath_TextChanged;
            }
        }
    }

    internal virtual Button ImageBtn
    {
        get
        {
            return _ImageBtn;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_ImageBtn is not null)
            {
                _ImageBtn.Click -= ImageBtn_Click;
            }

            _ImageBtn = value;
            if (_ImageBtn is not null)
            {
                _ImageBtn.Click += ImageBtn_Click;
            }
        }
    }

    internal virtual OpenFileDialog OpenFileDialog1
    {
        get
        {
            return _OpenFileDialog1;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_OpenFileDialog1 is not null)
            {
                _OpenFileDialog1.FileOk -= OpenFileDialog1_FileOk;
            }

            _OpenFileDialog1 = value;
            if (_OpenFileDialog1 is not null)
            {
                _OpenFileDialog1.FileOk += OpenFileDialog1_FileOk;
            }
        }
    }

    internal virtual Button ReadBarcode
    {
        get
        {
            return _ReadBarcode;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_ReadBarcode is not null)
            {
                _ReadBarcode.Click -= ReadBarcode_Click;
            }

            _ReadBarcode = value;
            if (_ReadBarcode is not null)
            {
                _ReadBarcode.Click += ReadBarcode_Click;
            }
        }
    }

    internal virtual TextBox Results
    {
        get
        {
            return _Results;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_Results is not null)
            {
                _Results.TextChanged -= Result_TextChanged;
            }

            _Results = value;
            if (_Results is not null)
            {
                _Results.TextChanged += Result_TextChanged;
            }
        }
    }
}
