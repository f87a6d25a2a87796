#!/usr/bin/env python3
"""Stand-in for the Kitantik store's seller pages that ExportPage drives through Selenium (the store can't be
reached from here). An HTTPS server with a self-signed certificate made when it starts.

GET  /login                      sign-in form; signing in checks nothing, remembers the browser by a cookie
                                 and shows the product form in place
GET  /store/product/new/book     the product form (a browser that has not signed in is sent to /login)
POST /store/product/new/book     stores the product and shows its page with its code
GET  /store/product/<code>       the product's page
Products are kept in DIR/products.json and their photos under DIR/photos.
Start: python3 stubs/kitantik/server.py --port 8443 --data DIR
"""
import argparse
import email.parser
import email.policy
import html
import json
import os
import ssl
import subprocess
import tempfile
import threading
import urllib.parse
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

ARGS = None
LOCK = threading.Lock()
SESSIONS = set()
CATEGORIES = {"Diğer Kitaplar": ["Sınıflandırılmayan Kitaplar"], "Edebiyat": ["Roman", "Şiir"]}
DROPDOWNS = {
    "languageCode": (False, ["Türkçe", "İngilizce", "Fransızca", "Almanca"]),
    "product.binding": (False, ["Karton Kapak", "Ciltli", "DERİ CİLTLİ"]),
    "product.characteristics": (True, ["İMZALI", "CİLT GÜZELİ", "İLK BASKI"]),
    "payload.condition": (False, ["Yeni", "Çok İyi", "İyi", "Orta"]),
}
TEXTS = ["product.rootBookProduct.name", "product.rootBookProduct.author", "meta-translator", "meta-preparer",
         "meta-publisher", "meta-publishPlace", "meta-year", "meta-pageCount", "meta-isbn", "width", "height",
         "product.stockCount", "sellerShelfCode", "product.price"]

PAGE = """<!DOCTYPE html><html><head><meta charset="utf-8"><title>%s</title><style>
.dropdown{border:1px solid #999;margin:4px 0;padding:2px}.item{display:inline-block;padding:2px 6px;cursor:pointer}
.item.selected{background:#9cf}</style></head><body>%s</body></html>"""

SCRIPT = """<script>
document.querySelectorAll('.dropdown').forEach(function (box) {
  var select = box.querySelector('select');
  box.querySelectorAll('.item').forEach(function (item) {
    item.addEventListener('click', function (e) {
      e.stopPropagation();
      if (!select.multiple) box.querySelectorAll('.item').forEach(function (i) { i.classList.remove('selected'); });
      item.classList.toggle('selected');
      Array.from(select.options).forEach(function (o) {
        o.selected = box.querySelector('.item[data-value="' + o.value + '"]').classList.contains('selected');
      });
    });
  });
});
var root = document.getElementById('rootCategory'), sub = document.getElementById('subCategory');
var subs = %s;
root.addEventListener('change', function () {
  sub.innerHTML = '';
  (subs[root.value] || []).forEach(function (s) { sub.add(new Option(s, s)); });
});
</script>"""


# Signing in shows the product form before the click that sent the form returns, as the program looks for
# the form's fields right after that click.
LOGIN = """<form id="login-form" method="post" action="/login"><input name="userName"><input type="password" name="password">
<label><input type="checkbox" id="kitantik-remme-param" name="remember" value="1">Beni hatırla</label>
<button type="submit">Giriş Yap</button></form><script>
document.getElementById('login-form').addEventListener('submit', function (e) {
  e.preventDefault();
  var request = new XMLHttpRequest();
  request.open('POST', '/login', false);
  request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
  request.send(new URLSearchParams(new FormData(this)).toString());
  history.replaceState(null, '', request.responseURL);
  document.open();
  document.write(request.responseText);
  document.close();
});
</script>"""


def product_form():
    options = "".join('<option value="%s">%s &gt;</option>' % (html.escape(c), html.escape(c)) for c in CATEGORIES)
    parts = ['<form id="productForm" method="post" enctype="multipart/form-data">',
             '<select id="rootCategory" name="rootCategory" class="column add-product-category-listboxes" size="4">%s</select>' % options,
             '<select id="subCategory" name="subCategory" class="column add-product-category-listboxes" size="4"></select>',
             '<label><input type="checkbox" id="cbAuthorUnknown" name="cbAuthorUnknown" value="1">Yazarı bilinmiyor</label>']
    for name in TEXTS:
        parts.append('<div><label>%s <input type="text" id="%s" name="%s"></label></div>' % (name, name, name))
        if name == "meta-pageCount":
            parts.append('<textarea id="product-description" name="product-description"></textarea>')
    for name, (multiple, values) in DROPDOWNS.items():
        options = "".join('<option value="%s">%s</option>' % (html.escape(v), html.escape(v)) for v in values)
        items = "".join('<div class="item" data-value="%s">%s</div>' % (html.escape(v), html.escape(v)) for v in values)
        parts.append('<div class="dropdown"><select id="%s" name="%s"%s style="display:none">%s</select>%s</div>'
                     % (name, name, " multiple" if multiple else "", options, items))
    parts.append('<input type="file" name="photos" multiple accept="image/*">')
    parts.append('<button type="submit" id="saveButton">Kaydet</button></form>')
    return PAGE % ("Yeni Ürün", "".join(parts) + SCRIPT % json.dumps(CATEGORIES, ensure_ascii=False))


def product_page(code, product):
    rows = "".join("<li>%s: %s</li>" % (html.escape(k), html.escape(json.dumps(v, ensure_ascii=False))) for k, v in product.items())
    return PAGE % (product.get("product.rootBookProduct.name", ""), '<h1>%s</h1><span title="Ürün Kodu">#%s</span><ul>%s</ul>'
                   % (html.escape(product.get("product.rootBookProduct.name", "")), code, rows))


def load_products():
    path = os.path.join(ARGS.data, "products.json")
    if os.path.exists(path):
        with open(path, encoding="utf-8") as f:
            return json.load(f)
    return {}


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def send(self, status, body="", headers=()):
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        for name, value in headers:
            self.send_header(name, value)
        self.end_headers()
        self.wfile.write(data)

    def redirect(self, path, headers=()):
        self.send(302, "", [("Location", path)] + list(headers))

    def signed_in(self):
        cookies = dict(c.strip().split("=", 1) for c in self.headers.get("Cookie", "").split(";") if "=" in c)
        return cookies.get("kitantik-session") in SESSIONS

    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        if path == "/login":
            return self.send(200, PAGE % ("Giriş", LOGIN))
        if not self.signed_in():
            return self.redirect("/login")
        if path == "/store/product/new/book":
            return self.send(200, product_form())
        code = path.rsplit("/", 1)[-1]
        with LOCK:
            products = load_products()
        if path.startswith("/store/product/") and code in products:
            return self.send(200, product_page(code, products[code]))
        self.send(404, PAGE % ("Bulunamadı", "Bulunamadı"))

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        path = urllib.parse.urlsplit(self.path).path
        if path == "/login":
            session = uuid.uuid4().hex
            SESSIONS.add(session)
            remember = "; Max-Age=2592000" if "remember=" in body.decode("utf-8") else ""
            return self.redirect("/store/product/new/book", [("Set-Cookie", "kitantik-session=%s; Path=/; Secure%s" % (session, remember))])
        if path != "/store/product/new/book" or not self.signed_in():
            return self.redirect("/login")
        message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
            b"Content-Type: " + self.headers.get("Content-Type", "").encode() + b"\r\n\r\n" + body)
        product, photos = {}, []
        with LOCK:
            products = load_products()
            code = str(100001 + len(products))
            for part in message.iter_parts():
                name = part.get_param("name", header="content-disposition")
                data = part.get_payload(decode=True) or b""
                if part.get_filename():
                    if data:
                        os.makedirs(os.path.join(ARGS.data, "photos"), exist_ok=True)
                        file_name = "%s-%d-%s" % (code, len(photos), os.path.basename(part.get_filename()))
                        with open(os.path.join(ARGS.data, "photos", file_name), "wb") as f:
                            f.write(data)
                        photos.append(file_name)
                elif name in DROPDOWNS and DROPDOWNS[name][0]:
                    product.setdefault(name, []).append(data.decode("utf-8"))
                else:
                    product[name] = data.decode("utf-8")
            product["photos"] = photos
            products[code] = product
            with open(os.path.join(ARGS.data, "products.json"), "w", encoding="utf-8") as f:
                json.dump(products, f, ensure_ascii=False, indent=1)
        self.send(200, product_page(code, product))


def main():
    global ARGS
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8443)
    parser.add_argument("--data", default="kitantik-data")
    ARGS = parser.parse_args()
    os.makedirs(ARGS.data, exist_ok=True)
    folder = tempfile.mkdtemp()
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=www.kitantik.com",
                    "-keyout", key, "-out", cert], check=True, capture_output=True)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(cert, key)
    server = ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
