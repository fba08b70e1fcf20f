using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using MigraDocCore.DocumentObjectModel;

namespace brilaLio
{
    /// <summary>Thông tin. Dùng cho các chức năng liên quan đến chuỗi.</summary>
    class Text
    {
        /// <summary>
        /// Size returns XSize.Empty when String is null or empty, or when Font is null.
        /// </summary>
        public string String;
        public XColor Color;
        public XFont Font;

        /// <summary>Kích thước của văn bản, sử dụng đơn vị Point.</summary>
        public XSize Size
        {
            get
            {
                // Measures against an A4 context in points; a new measure context is created and
                // disposed on every read of the property.
                if ((Font == null) || String.IsNullOrEmpty(String)) return XSize.Empty;

                // Khởi tạo đối tượng đo.
                using (XGraphics Measurer = XGraphics.CreateMeasureContext(PdfSharp.PageSizeConverter.ToSize(PdfSharp.PageSize.A4),
                                                                    PdfSharp.Drawing.XGraphicsUnit.Point,
                                                                    XPageDirection.Downwards))
                // Trả về kích thước của văn bản.
                return Measurer.MeasureString(String, Font);
            }
        }
    }

    /// <summary>Tùy chọn tạo ảnh nước.</summary>
    class WatermarkOption
    {
        /// <summary>Cách thức tạo ảnh nước.</summary>
        public SellanexLayout Layout;

        /// <summary>Nội dung cần làm ảnh nước.</summary>
        public object Element;
    }

    /// <summary>Tùy chọn cho kết quả tạo Pdf từ Text.</summary>
    class TextToPdfOption
    {
        public PageFormat PageFormat;
        public string FontName;
        public Unit FontSize;
        public MigraDocCore.DocumentObjectModel.Color FontColor;
        public PdfFontEmbedding FontEmbedding;
    }

    /// <summary>Tùy chọn khi ký.</summary>
    class SignOption
    {
        /// <summary>
        /// Options gathered for signing a document.
        /// </summary>
        public CertificateDropDownItem Certificate;
        public bool VisibleSignature;
        public string Reason;
        public string Contact;
        public string Location;
        public CertifyLevel CertifyLevel;
        public PdfMetadata Metadata;
    }

    /// <summary>Tùy chọn khi tải lên dịch vụ đám mây.</summary>
    class UploaderOption
    {
        /// <summary>Dịch vụ đám mây.</summary>
        public CloudService Service;
        /// <summary>Tên người dùng.</summary>
        public string Username { get; set; }
        /// <summary>Mật khẩu.</summary>
        public string Password { get; set; }
        /// <summary>Đối tượng định danh dựa vào mật khẩu.</summary>
        public NetworkCredential Crendential { get { return new NetworkCredential(Username, Password); } }

        /// <summary>Khởi tạo đối tượng.</summary>
        /// <param name="service">Dịch vụ đám mây.</param>
        /// <param name="username">Tên người dùng.</param>
        /// <param name="password">Mật khẩu.</param>
        public UploaderOption(CloudService service, string username, string password)
        {
            // Values are stored exactly as given; empty or null credentials are not rejected here.
            Service = service;
            Username = username;
            Password = password;
        }
    }
}
