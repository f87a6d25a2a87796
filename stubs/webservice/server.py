#!/usr/bin/env python3
"""Stand-in for the shop's own web service (the real server is not here).

Answers the requests BookstoreApp's services send, storing what it is sent in DIR/store.json and the
photo files in DIR/photos, and answering from what it stores.
Start: python3 stubs/webservice/server.py --port 8780 --data DIR [--version N]
"""
import argparse
import email.parser
import email.policy
import json
import os
import threading
import urllib.parse
import urllib.request
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

LOCK = threading.Lock()
ARGS = None
STORE = {}
TABLES = ("books", "categories", "customers", "gifts", "sales", "devices")
QUOTED = ("bookJson", "bookListJson", "customerJson", "giftJson", "saleJson")
KEPT_WHEN_EMPTY = ("StockCode", "NadirCode", "KitantikCode", "CreationTime")
SALE_KEPT_WHEN_EMPTY = ("CreatedAt", "PaidPrice")
# A book's text fields; the shop's service keeps them as text, so one never given a value is empty.
TEXT_FIELDS = ("Barcode", "Name", "Author", "Editor", "Translator", "Publisher", "PublishPlace", "PageCount", "Language",
               "Size", "Category", "Condition", "Shelf", "Binding", "Feature", "Description", "DetailUrl")
EMPTY_TIME = "0001-01-01T00:00:00"


class Failure(Exception):
    pass


def load():
    global STORE
    path = os.path.join(ARGS.data, "store.json")
    if os.path.exists(path):
        with open(path, encoding="utf-8") as f:
            STORE = json.load(f)
    for table in TABLES:
        STORE.setdefault(table, [])
    STORE.setdefault("next_id", 1)


def save():
    for book in STORE["books"]:
        for key in TEXT_FIELDS:
            if book.get(key) is None:
                book[key] = ""
    with open(os.path.join(ARGS.data, "store.json"), "w", encoding="utf-8") as f:
        json.dump(STORE, f, ensure_ascii=False)


def new_id():
    STORE["next_id"] += 1
    return STORE["next_id"] - 1


def find(table, record_id):
    for record in STORE[table]:
        if record.get("Id") == int(record_id):
            return record
    raise Failure("%s: no record with Id %s" % (table, record_id))


def response(state=1, record_id=0, message="", content=None):
    return {"State": state, "Id": record_id, "Message": message, "Content": content}


def is_empty(value):
    return value in (None, "", EMPTY_TIME, 0) or str(value).startswith(EMPTY_TIME)


def keep_when_empty(sent, stored, keys):
    for key in keys:
        if is_empty(sent.get(key)):
            sent[key] = stored.get(key)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def base_url(self):
        return "http://%s/" % self.headers.get("Host", "127.0.0.1:%d" % ARGS.port)

    def send(self, status, body, content_type="application/json; charset=utf-8"):
        if not isinstance(body, bytes):
            body = json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        if url.path.startswith("/photos/"):
            path = os.path.join(ARGS.data, "photos", os.path.basename(urllib.parse.unquote(url.path)))
            if not os.path.isfile(path):
                return self.send(404, b"", "text/plain")
            with open(path, "rb") as f:
                return self.send(200, f.read(), "application/octet-stream")
        fields = {k: v[-1] for k, v in urllib.parse.parse_qs(url.query, keep_blank_values=True).items()}
        self.answer(fields, {})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        content_type = self.headers.get("Content-Type", "")
        fields, files = {}, {}
        if content_type.startswith("multipart/"):
            message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
                b"Content-Type: " + content_type.encode() + b"\r\n\r\n" + body)
            for part in message.iter_parts():
                name = part.get_param("name", header="content-disposition")
                filename = part.get_filename()
                data = part.get_payload(decode=True) or b""
                if filename:
                    # The service reads the photo parts as photo1, photo2, ... in the order sent.
                    if name == "photo%d" % (len(files) + 1):
                        files[os.path.basename(filename)] = data
                else:
                    fields[name] = data.decode("utf-8")
        else:
            fields = {k: v[-1] for k, v in urllib.parse.parse_qs(body.decode("utf-8"), keep_blank_values=True).items()}
        self.answer(fields, files)

    def answer(self, fields, files):
        for key in QUOTED:
            if key in fields:
                fields[key] = fields[key].replace("''", "'")
        name = fields.get("request", "")
        handler = getattr(self, "r_" + name, None)
        try:
            if handler is None:
                raise Failure("Unknown request: " + name)
            with LOCK:
                result = handler(fields, files)
                save()
        except Exception as ex:  # every failure answers State Failed with its message
            result = response(0, message=str(ex) or ex.__class__.__name__)
        self.send(200, result)

    # --- photos -------------------------------------------------------------------------------
    def store_file(self, photo, data):
        name = os.path.basename(photo["Name"])
        os.makedirs(os.path.join(ARGS.data, "photos"), exist_ok=True)
        with open(os.path.join(ARGS.data, "photos", name), "wb") as f:
            f.write(data)
        photo["Url"] = self.base_url() + "photos/" + urllib.parse.quote(name)
        photo["Source"] = 1

    def fetch_file(self, photo):
        with urllib.request.urlopen(photo["SourceUrl"], timeout=5) as remote:
            self.store_file(photo, remote.read())

    def take_photos(self, photos, files):
        for photo in photos:
            if photo.get("Name") in files:
                self.store_file(photo, files[photo["Name"]])
            elif photo.get("Source") == 2 and str(photo.get("SourceUrl", "")).startswith("http"):
                try:
                    self.fetch_file(photo)
                except Exception:
                    pass  # kept as sent, with its web address
        return photos

    # --- device and version -------------------------------------------------------------------
    def r_GetDeviceId(self, f, files):
        for device in STORE["devices"]:
            if device["macAddress"] == f.get("macAddress"):
                return response(record_id=device["Id"])
        device = {"Id": new_id(), "macAddress": f.get("macAddress"), "name": f.get("name")}
        STORE["devices"].append(device)
        return response(record_id=device["Id"])

    def r_GetVersion(self, f, files):
        return response(record_id=ARGS.version)

    # --- book lookups -------------------------------------------------------------------------
    def by_codes(self, codes):
        return [b for b in STORE["books"] if b.get("NadirCode") and b["NadirCode"] in codes]

    def r_Book_GetIdsByNadirCodes(self, f, files):
        return {b["NadirCode"]: str(b["Id"]) for b in self.by_codes(json.loads(f["nadirCodesJson"]))}

    def r_Book_GetListByNadirCodes(self, f, files):
        return self.by_codes(json.loads(f["nadirCodesJson"]))

    def r_Book_GetListByIds(self, f, files):
        ids = json.loads(f["idsJson"])
        return [b for b in STORE["books"] if b["Id"] in ids]

    def r_Book_GetListByShelf(self, f, files):
        return [b for b in STORE["books"] if b.get("Shelf") == f["shelf"]]

    def r_Book_GetListByShelfs(self, f, files):
        shelfs = json.loads(f["shelfsJson"])
        return [b for b in STORE["books"] if b.get("Shelf") in shelfs]

    def r_Book_GetShelfs(self, f, files):
        return sorted({b["Shelf"] for b in STORE["books"] if b.get("Shelf")})

    def r_Book_GetCategories(self, f, files):
        return sorted({b["Category"] for b in STORE["books"] if b.get("Category")})

    def r_Book_GetNotDeletedBooks(self, f, files):
        stored = {b.get("NadirCode") for b in STORE["books"]}
        return response(content=[c for c in json.loads(f["nadirCodesJson"]) if c in stored])

    # --- book writes --------------------------------------------------------------------------
    def r_BookInsert(self, f, files):
        book = json.loads(f["bookJson"])
        book["Id"] = new_id()
        book["Photos"] = self.take_photos(book.get("Photos") or [], files)
        STORE["books"].append(book)
        return response(record_id=book["Id"])

    def r_BookUpdate(self, f, files):
        sent = json.loads(f["bookJson"])
        book = find("books", sent["Id"])
        keep_when_empty(sent, book, KEPT_WHEN_EMPTY)
        photos = self.take_photos(sent.get("Photos") or [], files)
        if f.get("deletePhotosIfNotExist", "1") == "0":
            same = lambda p, q: p.get("Name") == q.get("Name") or (p.get("SourceUrl") and p.get("SourceUrl") == q.get("SourceUrl"))
            photos += [p for p in book.get("Photos", []) if not any(same(p, q) for q in photos)]
        sent["Photos"] = photos
        book.clear()
        book.update(sent)
        return response(record_id=book["Id"])

    def r_Book_UpdateNadirCode(self, f, files):
        find("books", f["id"])["NadirCode"] = f["nadirCode"]
        return response(record_id=int(f["id"]))

    def r_Book_UpdateKitantikCode(self, f, files):
        find("books", f["id"])["KitantikCode"] = f["kitantikCode"]
        return response(record_id=int(f["id"]))

    def update_by_code(self, code, key, value):
        books = self.by_codes([code])
        if not books:
            return response(record_id=0)
        if all(b.get(key) == value for b in books):
            return response(2, books[0]["Id"])
        for b in books:
            b[key] = value
        return response(record_id=books[0]["Id"])

    def r_Book_UpdateShelf(self, f, files):
        return self.update_by_code(f["nadirCode"], "Shelf", f["shelf"])

    def r_Book_UpdatePrice(self, f, files):
        return self.update_by_code(f["nadirCode"], "Price", float(f["price"]))

    def r_Book_IncreaseAllQuantity(self, f, files):
        changed = []
        for book_id, amount in json.loads(f["bookIdQuantityDictJson"]).items():
            book = next((b for b in STORE["books"] if b["Id"] == int(book_id)), None)
            if book is not None:
                book["Quantity"] = book.get("Quantity", 0) + int(amount)
                changed.append(book["Id"])
        return response(content=changed)

    def update_all(self, f, keys):
        """Each sent book's fields (by NadirCode): code -> 1 changed, 0 already so, -1 no such book."""
        states, changed = {}, []
        for sent in json.loads(f["bookListJson"]):
            books = self.by_codes([sent.get("NadirCode")])
            wanted = {k: sent.get(k) for k in keys if k != "Shelf" or sent.get("Shelf")}
            if not books:
                states[sent.get("NadirCode")] = -1
            elif all(b.get(k) == v for b in books for k, v in wanted.items()):
                states[sent.get("NadirCode")] = 0
            else:
                for b in books:
                    b.update(wanted)
                    b["UpdatedTime"] = sent.get("UpdatedTime", b.get("UpdatedTime"))
                    changed.append(b["Id"])
                states[sent.get("NadirCode")] = 1
        return states, changed

    def r_Book_UpdateAllPriceAndQuantity(self, f, files):
        return response(content=self.update_all(f, ("Price", "Quantity"))[1])

    def r_Book_UpdateAllPriceAndQuantity2(self, f, files):
        return response(content=self.update_all(f, ("Price", "Quantity"))[0])

    def r_Book_UpdateAllPriceAndQuantityAndShelf(self, f, files):
        return response(content=self.update_all(f, ("Price", "Quantity", "Shelf"))[1])

    def r_Book_UpdateAllPriceAndQuantityAndShelf2(self, f, files):
        return response(content=self.update_all(f, ("Price", "Quantity", "Shelf"))[0])

    def r_Book_UpdateAllKitantikCode(self, f, files):
        states = {}
        for sent in json.loads(f["bookListJson"]):
            code = sent.get("KitantikCode")
            book = next((b for b in STORE["books"] if b.get("Name") == sent.get("Name") and b.get("Shelf") == sent.get("Shelf")), None)
            if book is None:
                states[code] = -1
            elif book.get("KitantikCode") == code:
                states[code] = 0
            else:
                book["KitantikCode"] = code
                states[code] = 1
        return response(content=states)

    def r_Book_Delete(self, f, files):
        STORE["books"].remove(find("books", f["id"]))
        return response(record_id=int(f["id"]))

    def r_Book_DeleteAll(self, f, files):
        ids = json.loads(f["id"])
        STORE["books"] = [b for b in STORE["books"] if b["Id"] not in ids]
        return response()

    def r_Book_DeleteAllByNadirCode(self, f, files):
        codes = json.loads(f["nadirCodesJson"])
        deleted = [b["NadirCode"] for b in self.by_codes(codes)]
        STORE["books"] = [b for b in STORE["books"] if b.get("NadirCode") not in deleted]
        return response(content=sorted(set(deleted), key=deleted.index))

    def r_Photo_UpdateFileByPath(self, f, files):
        for book in STORE["books"]:
            for photo in book.get("Photos", []):
                if f["url"] in (photo.get("Url"), photo.get("SourceUrl")) and photo.get("SourceUrl"):
                    self.fetch_file(photo)
                    return response(record_id=book["Id"])
        raise Failure("No photo at " + f["url"])

    # --- categories, customers, gifts ---------------------------------------------------------
    def r_BookCategory_GetAll(self, f, files):
        return STORE["categories"]

    def r_BookCategory_InsertList(self, f, files):
        for category in json.loads(f["bookCategoriesJson"]):
            category["Id"] = new_id()
            STORE["categories"].append(category)
        return response()

    def insert(self, table, record):
        record["Id"] = new_id()
        STORE[table].append(record)
        return response(record_id=record["Id"])

    def replace(self, table, record):
        stored = find(table, record["Id"])
        stored.clear()
        stored.update(record)
        return response(record_id=record["Id"])

    def delete(self, table, record_id):
        STORE[table].remove(find(table, record_id))
        return response(record_id=int(record_id))

    def r_Customer_GetAll(self, f, files):
        return STORE["customers"]

    def r_Customer_GetById(self, f, files):
        return response(record_id=int(f["id"]), content=find("customers", f["id"]))

    def r_Customer_Insert(self, f, files):
        return self.insert("customers", json.loads(f["customerJson"]))

    def r_Customer_Update(self, f, files):
        return self.replace("customers", json.loads(f["customerJson"]))

    def r_Customer_Delete(self, f, files):
        return self.delete("customers", f["id"])

    def r_Gift_GetAll(self, f, files):
        return STORE["gifts"]

    def r_Gift_Insert(self, f, files):
        return self.insert("gifts", json.loads(f["giftJson"]))

    def r_Gift_Update(self, f, files):
        return self.replace("gifts", json.loads(f["giftJson"]))

    def r_Gift_Delete(self, f, files):
        return self.delete("gifts", f["id"])

    # --- sales --------------------------------------------------------------------------------
    def sales_of(self, f):
        return [s for s in STORE["sales"] if s.get("Platform") == int(f["platform"])]

    def sales_in_range(self, f):
        return [s for s in self.sales_of(f) if f["startDate"] <= str(s.get("LastUpdate", ""))[:10] <= f["endDate"]]

    def r_Sale_GetListByPlatform(self, f, files):
        return self.sales_of(f)

    def r_Sale_GetListByPlatformAndDateRange(self, f, files):
        return self.sales_in_range(f)

    def r_Sale_GetListByPlatformAndDateRangeAndPaging(self, f, files):
        sales = self.sales_in_range(f)
        offset, limit = int(f["offset"]), int(f["limit"])
        return {"Items": sales[offset:offset + limit], "TotalCount": len(sales)}

    def r_Sale_GetListByPlatformAndOrderNumbers(self, f, files):
        numbers = json.loads(f["orderNumberListJson"])
        return [s for s in self.sales_of(f) if s.get("OrderNumber") in numbers]

    def r_Sale_Insert(self, f, files):
        return self.insert("sales", json.loads(f["saleJson"]))

    def r_Sale_Update(self, f, files):
        return self.replace("sales", json.loads(f["saleJson"]))

    def r_Sale_InsertAll(self, f, files):
        for sale in json.loads(f["salesJson"]):
            self.insert("sales", sale)
        return response()

    def r_Sale_UpdateAll(self, f, files):
        for sale in json.loads(f["salesJson"]):
            keep_when_empty(sale, find("sales", sale["Id"]), SALE_KEPT_WHEN_EMPTY)
            self.replace("sales", sale)
        return response()

    def r_Sale_UpdateStatus(self, f, files):
        find("sales", f["id"])["Status"] = int(f["status"])
        return response(record_id=int(f["id"]))

    def r_SaleOrder_UpdateListSubmitted(self, f, files):
        for sale_id in json.loads(f["idsJson"]):
            find("sales", sale_id)["Submitted"] = f["submitted"] == "1"
        return response()


def main():
    global ARGS
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8780)
    parser.add_argument("--data", default="webservice-data")
    parser.add_argument("--version", type=int, default=33, help="the newest program version it announces")
    ARGS = parser.parse_args()
    os.makedirs(ARGS.data, exist_ok=True)
    load()
    ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
