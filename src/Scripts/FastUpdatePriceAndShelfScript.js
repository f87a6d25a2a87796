// Adds shelf and price boxes with their buttons to each book row of the seller's inventory list;
// each button sends the row's Nadir code and the typed value to the program.
document.querySelectorAll('ul.order-list.mylist.clear li').forEach(function (row, index) {
    var cell = row.querySelector('div.col-md-2.text-left');
    if (index === 0 || !cell || cell.querySelector('.fast-update')) return;
    var code = cell.childNodes[0].textContent.trim();
    [['Raf', 'ButtonFastUpdateShelf_Clicked'], ['Fiyat', 'ButtonFastUpdatePrice_Clicked']].forEach(function (field) {
        var box = document.createElement('input');
        box.className = 'fast-update';
        box.placeholder = field[0];
        var button = document.createElement('button');
        button.textContent = field[0] + ' Kaydet';
        button.onclick = function (e) {
            e.preventDefault();
            CefSharp.PostMessage([field[1], code, box.value.trim()]);
        };
        cell.appendChild(box);
        cell.appendChild(button);
    });
});
