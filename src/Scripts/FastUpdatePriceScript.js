// Adds a price box and a button to each book row of the seller's list; the button sends the row's
// Nadir code and the typed price to the program.
document.querySelectorAll('ul.order-list.mylist.clear li').forEach(function (row, index) {
    var cell = row.querySelector('div.col-md-2.text-left');
    if (index === 0 || !cell || cell.querySelector('.fast-update')) return;
    var code = cell.childNodes[0].textContent.trim();
    var price = document.createElement('input');
    price.className = 'fast-update';
    price.placeholder = 'Fiyat';
    var button = document.createElement('button');
    button.textContent = 'Fiyatı Kaydet';
    button.onclick = function (e) {
        e.preventDefault();
        CefSharp.PostMessage(['ButtonFastUpdatePrice_Clicked', code, price.value.trim()]);
    };
    cell.appendChild(price);
    cell.appendChild(button);
});
